/*
 * One page of recipe slots, built from the slot components under this object's transform.
 * SetSelectItem stores the page's recipe list and first/last flags and binds recipes to slots.
 * When the page is enabled, it selects slot 0, reloads icons and counts, and adds tutorial glow or
 * shake hints on the rope or firecamp slots. It clears the icons again when disabled.
 * PanelCraftRecipe creates one page per craft-place/type/page key and switches between them.
 */
using System.Collections.Generic;
using Survival.Interface.Game.Tutorial;
using UnityEngine;

namespace Survival.Interface.Game.Craft
{
    public class PanelCraftPage : MonoBehaviour
    {
        public bool isFirst;
        public bool isLast;

        List<RecipeTemplate> selectItems = new List<RecipeTemplate>();
        Dictionary<byte, PanelCraftSlotTemplate> childDict = new Dictionary<byte, PanelCraftSlotTemplate>();

        public void OnEnable()
        {
            foreach (byte key in childDict.Keys)
            {
                childDict[key].SetToogleIsOn(false);
            }

            // Depends on slot 0 already being cached in childDict, which SetItem does through
            // GetChildObject.
            childDict[0].SetToogleIsOn(true);

            UpdateItem();
        }

        public void OnDisable()
        {
            foreach (byte key in childDict.Keys)
            {
                // Drops sprite references while hidden. UpdateItem loads them again on the next
                // enable.
                childDict[key].HideImage();
            }
        }

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        public void SetSelectItem(List<RecipeTemplate> listItems, bool first, bool last)
        {
            isFirst = first;
            isLast = last;
            selectItems = listItems;
            SetItem();
        }

        /// <summary>
        /// The slot count comes from the transform's children. Slots beyond the recipe list get
        /// HideIcon, which also clears their recipe and disables their toggle.
        /// </summary>
        public void SetItem()
        {
            byte transformCount = (byte)transform.childCount;
            byte selectCount = (byte)selectItems.Count;

            for (byte i = 0; i < transformCount; i++)
            {
                PanelCraftSlotTemplate child = GetChildObject(i);

                if (i < selectCount)
                {
                    child.SetTemplate(selectItems[i]);
                }
                else
                    child.HideIcon();
            }
        }

        /// <summary>
        /// Walks only the filled slots, reloading each icon and the owned count of its product.
        /// </summary>
        public void UpdateItem()
        {
            byte selectCount = (byte)selectItems.Count;

            for (byte i = 0; i < selectCount; i++)
            {
                PanelCraftSlotTemplate child = GetChildObject(i);
                child.UpdateCount();

                if (MyPlayer.instance.tutorial.RopeQuestTutorialStep == RopeQuestTutorialStep.Progress)
                {
                    if (child.myItem.recipe_name == "Rope")
                    {
                        SceneTutorial.instance.tutorialController.ResetStepValues();
                        SceneTutorial.instance.tutorialController.GlowEffect(child.imgIcon.transform, GlowTarget.Rope);
                    }
                }

                if (MyPlayer.instance.tutorial.BonfireQuestTutorialStep == BonfireQuestTutorialStep.Start)
                {
                    if (child.myItem.recipe_name == "Firecamp")
                    {
                        SceneTutorial.instance.tutorialController.ResetStepValues();
                        SceneTutorial.instance.tutorialController.ShakeEffect(child.imgIcon.transform, false, true);
                    }
                }
            }
        }

        public bool FindOnPage(string recipe_name)
        {
            // Match is by recipe_name, with CompareTo returning 0 for equal names.
            return selectItems.Find(delegate (RecipeTemplate r) { return r.recipe_name.CompareTo(recipe_name) == 0; }) != null;
        }

        /// <summary>
        /// Switches on the toggle of every cached slot whose recipe name matches. Empty slots have
        /// a null myItem and are skipped.
        /// </summary>
        public void SelectOnPage(string recipe_name)
        {
            foreach (byte key in childDict.Keys)
            {
                PanelCraftSlotTemplate child = childDict[key];

                if (child != null && child.myItem != null && child.myItem.recipe_name.CompareTo(recipe_name) == 0)
                {
                    child.SetToogleIsOn(true);
                }
            }
        }


        /// <summary>
        /// Caches the slot component of child i on first use, so later lookups skip GetComponent.
        /// </summary>
        PanelCraftSlotTemplate GetChildObject(byte i)
        {
            if (!childDict.ContainsKey(i))
            {
                childDict.Add(i, transform.GetChild(i).GetComponent<PanelCraftSlotTemplate>());
            }

            return childDict[i];
        }



    }
}
