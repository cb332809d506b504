/*
 * Fast-slot row inside the inventory panel, kept in step with the player's fastItems array. Load
 * rebuilds the slots from the stored object ids. ClickSlot assigns the inventory's current
 * selection to a slot and first removes that item from any slot already holding it, so it appears
 * once. It then clears the inventory selection and reloads both fast bars.
 */
using Survival.Interface.Game.Tutorial;
using UnityEngine;

namespace Survival.Interface.Game.Inventory
{
    public class PanelInventoryFastPanel : MonoBehaviour
    {
        public PanelInventory panelInventory;
        public PanelInventoryFastSlot[] fastSlots;

        public void Load()
        {
            for (int i = 0; i < MyPlayer.instance.fastItems.Length; i++)
            {
                int objectId = MyPlayer.instance.fastItems[i];
                if (objectId != 0)
                {
                    fastSlots[i].SetItem(MyPlayer.instance.items.GetItemById(objectId));
                }
                else
                {
                    fastSlots[i].HideIcon();
                }
            }
        }

        public void ClickSlot(int slotId)
        {
            //Check if item is already in fast slot and clear his prev slot
            for (int i = 0; i < fastSlots.Length; i++)
            {
                if (fastSlots[i].itemTemplate != null && panelInventory.selectItem != null && fastSlots[i].itemTemplate.itemObjectId == panelInventory.selectItem.itemObjectId)
                {
                    fastSlots[i].HideIcon();
                }
            }

            // When tutorialQuest is false, assignment goes ahead only for the tutorial's selected
            // item or at the AxeToFastSlot step, and it advances the tutorial; any other
            // assignment is ignored.
            if (!MyPlayer.instance.tutorial.tutorialQuest && panelInventory.selectItem != null)
            {
                if (MyPlayer.instance.tutorial.SelectItemId == panelInventory.selectItem.itemInfo.itemId || MyPlayer.instance.tutorial.TutorialStep == TutorialSteps.AxeToFastSlot)
                {
                    WorldEvents.TutorialNextStep();
                }
                else
                {
                    return;
                }
            }

            // With no selection, SetItem returns without changes, but the clearing loop above and
            // the reload below still run.
            fastSlots[slotId].SetItem(panelInventory.selectItem);
            panelInventory.DisableToggle();
            panelInventory.UpdateFastPanel();
        }
    }
}
