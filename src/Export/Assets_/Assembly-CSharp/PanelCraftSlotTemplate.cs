using System;
using Survival.Interface.Game.Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Survival.Interface.Game.Craft
{
    public class PanelCraftSlotTemplate : SlotTemplate
    {
        public PanelCraft panelcraft;
        public RecipeTemplate myItem;

        public void SetTemplate(RecipeTemplate val)
        {
            if (val == null)
            {
                HideIcon();
                return;
            }
            myItem = val;
            SetToogleInteractable(true);
        }

        public void LoadImage()
        {
            SetSprite(myItem.GetIcon());
        }

        public void HideImage()
        {
            imgIcon.sprite = null;
        }

        public void UpdateCount()
        {
            if (myItem == null)
            {
                return;
            }

            LoadImage();

            int from = MyPlayer.instance.items.GetItemCountByTemplateId(myItem.recipe_name);

            if (from > 0)
            {
                SetCount(from);
            }
            else
            {
                SetCount(false);
            }
        }

        public void BtnClick()
        {
            if (_thisToogle.isOn && panelcraft != null && myItem != null)
            {
                if (MyPlayer.instance.tutorial.RopeQuestTutorialStep == RopeQuestTutorialStep.Progress)
                {
                    SceneOption.instance.panelCraft.craftIngredients.StopCraftAnimation();
                }

                panelcraft.SelectItem(myItem);
            }
        }

        public override void HideIcon()
        {
            base.HideIcon();
            SetToogleInteractable(false);
            myItem = null;
        }
    }
}
