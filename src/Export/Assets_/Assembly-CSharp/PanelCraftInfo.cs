/*
 * Small text popup for item details, or for the message that a recipe needs a craft place. Show
 * acts as a toggle: asking again for the item already shown, while open, closes the popup if that
 * item has a recipe. Otherwise the popup switches to the new item's info.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Craft
{
    public class PanelCraftInfo : MonoBehaviour
    {
        public Text textInfo;

        ItemTemplate selectItem;

        public void Show(ItemTemplate item)
        {
            if (item == null)
            {
                return;
            }

            // Items are matched by itemId, not by reference, so an equal template for the same
            // item also counts as a repeat click.
            if (selectItem != null && item.itemId == selectItem.itemId && gameObject.activeSelf)
            {
                RecipeTemplate _recipe = ParseObjects.instance.recipes.GetRecipe(item.itemName);

                if (_recipe != null)
                {
                    Hide();
                }
            }
            else
            {
                selectItem = item;
                textInfo.text = selectItem.GetInfoLocalization();
                gameObject.SetActive(true);
            }
        }

        public void ShowNeedType(ItemTemplate item)
        {
            if (item == null)
            {
                return;
            }

            selectItem = item;

            RecipeTemplate _recipe = ParseObjects.instance.recipes.GetRecipe(item.itemName);

            // The localization key is the fixed prefix with the recipe's craft_place appended.
            textInfo.text = Localization.GetText("#ForCraftingNeeds" + _recipe.craft_place);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            selectItem = null;
            textInfo.text = string.Empty;
            gameObject.SetActive(false);
        }
    }
}
