/*
 * Quick-bar slot in the game scene. Clicking it opens the building panel for a buildable item, or
 * otherwise uses the item through the player. The tutorial can block that use until its expected
 * step.
 */
using Survival.Interface.Game.Building;
using Survival.Interface.Game.Tutorial;
using UnityEngine;

namespace Survival.Interface.Game.Inventory
{
    public class PanelFastInventorySlot : PanelInventoryFastSlotTemplate
    {
        public PanelBuilding panelBuilding;

        public override void HideIcon()
        {
            base.HideIcon();
            SetBtnInteractable(false);
            itemTemplate = null;
            // Zeroing this entry makes the fast-bar Load treat the slot as empty.
            MyPlayer.instance.fastItems[slotId] = 0;
        }
        public override void ClickSlot()
        {
            if (itemTemplate == null || itemTemplate.itemInfo == null) return;
            if (itemTemplate.itemInfo.properties.is_for_build)
            {
                panelBuilding.Show(itemTemplate);
            }
            else
            {
                // When tutorialQuest is false, only the tutorial's selected item at the
                // UseAxeFromFastSlot step gets through: that click advances the tutorial and then
                // uses the item, and any other click does nothing.
                if (!MyPlayer.instance.tutorial.tutorialQuest)
                {
                    if (MyPlayer.instance.tutorial.SelectItemId == itemTemplate.itemInfo.itemId && MyPlayer.instance.tutorial.TutorialStep == TutorialSteps.UseAxeFromFastSlot)
                    {
                        SceneTutorial.instance.tutorialController.NextStep();
                    } else
                    {
                        return;
                    }
                }
                MyPlayer.instance.ActionItem(itemTemplate);
            }
        }

    }
}
