/*
 * Recipe slot in the craft grid. SetTemplate binds a recipe and enables its toggle, but the icon
 * is only loaded later, when UpdateCount runs from the page's UpdateItem. UpdateCount also shows
 * how many of the product the player owns. Clicking a selected slot hands the recipe to
 * PanelCraft.SelectItem.
 */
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

        public void SetTemplate(RecipeTemplate recipe)
        {
            if (recipe == null)
            {
                HideIcon();
                return;
            }
            myItem = recipe;
            // The icon is not set here. It appears on the next UpdateCount.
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

            // Counts owned copies of the recipe's product, looked up by recipe name. A count of
            // zero hides the badge.
            int count = MyPlayer.instance.items.GetItemCountByTemplateId(myItem.recipe_name);

            if (count > 0)
            {
                SetCount(count);
            }
            else
            {
                SetCount(false);
            }
        }

        public void BtnClick()
        {
            // Acts only when the toggle ends up on, so a click that turns the toggle off does
            // nothing.
            if (_thisToogle.isOn && panelcraft != null && myItem != null)
            {
                if (MyPlayer.instance.tutorial.RopeQuestTutorialStep == RopeQuestTutorialStep.Progress)
                {
                    // Stops the rope hint loop before selecting. Building the ingredient list may
                    // then restart it if this is the rope recipe and it is craftable.
                    SceneOption.instance.panelCraft.craftIngredients.StopCraftAnimation();
                }

                panelcraft.SelectItem(myItem);
            }
        }

        /// <summary>
        /// Also disables the toggle and forgets the recipe, so UpdateCount, BtnClick and
        /// SelectOnPage skip this slot.
        /// </summary>
        public override void HideIcon()
        {
            base.HideIcon();
            SetToogleInteractable(false);
            myItem = null;
        }
    }
}
