/*
 * Drives the crafting window: category toggles pick a recipe type, and the recipe grid, recipe
 * info card, ingredient list and buy popup are refreshed to match. Category changes and paging go
 * through ShowPage, which asks PanelCraftRecipe for the page keyed by craft place, type and page
 * number, then enables the arrows from its first/last flags. While enabled it listens for
 * item-count events and refreshes the visible page, info count and ingredient amounts. Tutorial
 * quest steps add shake hints on the category toggle the player should pick.
 */
using Survival.Interface.Game.Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Craft
{
    public class PanelCraft : MonoBehaviour
    {
        public PanelCraftRecipe craftRecipe;
        public PanelCraftRecipeInfo craftRecipeInfo;
        public PanelCraftIngredients craftIngredients;
        public PanelCraftBuyItem craftBuyItem;
        public string selectType;
        public byte page;
        public string craft_place = string.Empty;
        public Button btnNextPage;
        public Button btnPrevPage;
        public Button CraftButton;
        public Toggle[] toggleGroup;
        /// <summary>
        /// While false, ToogleOnValueChanged skips reading the toggles, so SetSelectType can set
        /// isOn on each toggle without selectType being overwritten mid-loop.
        /// </summary>
        bool UseToggle = true;

        void Start()
        {
            ToogleOnValueChanged();
            ShowPage();
        }

        void OnDestroy()
        {
        }

        void OnEnable()
        {
            Events.instance.AddListener<EventItemUpdateCount>(ActionItemUpdateCount);
            ToogleOnValueChanged();
            craftBuyItem.Hide();
        }

        void OnDisable()
        {
            Events.instance.RemoveListener<EventItemUpdateCount>(ActionItemUpdateCount);
            // Closing the window clears the parsed recipe data and asks Unity to unload assets
            // nothing references any more.
            ParseObjects.instance.ClearRecipes();
            Resources.UnloadUnusedAssets();
        }

        void ActionItemUpdateCount(EventItemUpdateCount arg)
        {
            UpdatePage();
        }

        public void ResetSelectType()
        {
            craft_place = string.Empty;
            SetSelectType(RecipeCollection.types[0]);
        }

        /// <summary>
        /// Toggle index i maps to RecipeCollection.types[i], so toggleGroup must be ordered like
        /// the types array. Any category change goes back to page 0.
        /// </summary>
        public void ToogleOnValueChanged()
        {
            if (UseToggle)
            {
                for (int i = 0; i < toggleGroup.Length; i++)
                {
                    if (toggleGroup[i].isOn == true)
                    {
                        selectType = RecipeCollection.types[i];

                        // During the rope quest, choosing any tab but the first resets the
                        // tutorial step and shakes the first toggle's second child as a hint.
                        if(MyPlayer.instance.tutorial.RopeQuestTutorialStep == RopeQuestTutorialStep.Progress && i != 0)
                        {
                            SceneTutorial.instance.tutorialController.ResetStepValues();
                            SceneTutorial.instance.tutorialController.ShakeEffect(toggleGroup[0].transform.GetChild(1).transform, false, true);
                        }

                        // During the bonfire quest, choosing any tab but index 4 shakes toggle 4
                        // instead.
                        if (MyPlayer.instance.tutorial.BonfireQuestTutorialStep == BonfireQuestTutorialStep.Start && i != 4)
                        {
                            SceneTutorial.instance.tutorialController.ResetStepValues();
                            SceneTutorial.instance.tutorialController.ShakeEffect(toggleGroup[4].transform.GetChild(1).transform, false, true);
                        }
                    }
                }
            }

            page = 0;
            ShowPage();
        }

        public void SetCraftPlace(string place)
        {
            craft_place = place;
            SetSelectType(RecipeCollection.types[0]);
        }

        /// <summary>
        /// ToogleOnValueChanged resets page to 0 and draws once, so the requested page is only
        /// applied and drawn after it.
        /// </summary>
        public void SetSelectType(string type, byte page = 0)
        {
            selectType = type;
            UseToggle = false;
            for (int i = 0; i < toggleGroup.Length; i++)
            {
                toggleGroup[i].isOn = RecipeCollection.types[i].CompareTo(selectType) == 0;
            }
            UseToggle = true;
            ToogleOnValueChanged();
            this.page = page;
            ShowPage();
        }

        /// <summary>
        /// Paging back passes -1, which the byte cast turns into 255, and the byte addition wraps:
        /// page 2 + 255 = 257, stored as 1.
        /// </summary>
        public void BtnPage(int value)
        {
            page += (byte)value;
            ShowPage();
        }

        void ShowPage()
        {
            craftRecipe.ShowItems(craft_place, selectType, page);
            btnNextPage.interactable = !craftRecipe.isLast;
            btnPrevPage.interactable = !craftRecipe.isFirst;
        }

        /// <summary>
        /// A recipe tied to a different craft place than the open one only shows its product and
        /// the "needs place" text, with no ingredient list. Otherwise the popup is closed and the
        /// recipe's product and ingredients are shown.
        /// </summary>
        public void SelectItem(RecipeTemplate recipe)
        {
            if (recipe.craft_place != string.Empty && craft_place != recipe.craft_place)
            {
                craftRecipeInfo.Show(ParseObjects.instance.items.GetTemplate(recipe.recipe_name));
                craftRecipeInfo.ShowNeedType();
                craftIngredients.SetTemplate(null);
            }
            else
            {
                craftRecipeInfo.HideInfo();
                craftRecipeInfo.Show(recipe);
                craftIngredients.SetTemplate(recipe);
            }
        }

        public void UpdatePage()
        {
            craftRecipe.UpdatePage();
            craftRecipeInfo.UpdateCount();
            craftIngredients.UpdateMultiply();
        }

        /// <summary>
        /// Used when an ingredient is clicked: it jumps to that item's own recipe. With no recipe,
        /// or a type that has no tab, it only shows item info. Otherwise it searches pages 0 to 4
        /// of the type with an empty craft place, which creates any missing page, then opens the
        /// first page holding the recipe and selects its slot.
        /// </summary>
        public void FindRecipe(ItemTemplate itemTemplate)
        {
            RecipeTemplate recipe = ParseObjects.instance.recipes.GetRecipe(itemTemplate.itemName);

            if (recipe == null)
            {
                craftRecipeInfo.Show(itemTemplate);
                craftRecipeInfo.ShowInfo();
                craftIngredients.SetTemplate(null);
            }
            else if (!RecipeCollection.IsStaticTypes(recipe.type))
            {
                craftRecipeInfo.Show(itemTemplate);
                craftRecipeInfo.ShowNeedType();
                craftIngredients.SetTemplate(null);
            }
            else
            {
                for (byte i = 0; i < 5; i++)
                {
                    if (craftRecipe.FindOnPage(string.Empty, recipe.type, i, recipe.recipe_name))
                    {
                        SetSelectType(recipe.type, i);
                        craftRecipe.SelectOnPage(recipe.recipe_name);
                        break;
                    }
                }
            }
        }

        public Transform GetWeaponToggleImage()
        {
            return toggleGroup[1].transform.GetChild(2).transform;
        }
    }
}
