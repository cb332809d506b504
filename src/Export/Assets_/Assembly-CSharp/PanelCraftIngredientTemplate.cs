/*
 * One row of the ingredient list: the icon, name and a "needed/have" count for one ingredient at
 * the current multiplier. The row also offers a jump to that ingredient's own recipe and a shop
 * button. The shop button is only usable when the shop sells the item. PanelCraftIngredients
 * creates these rows and sets each one through SetIngredient.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Craft
{
    public class PanelCraftIngredientTemplate : MonoBehaviour
    {
        public PanelCraft panelCraft;
        public PanelCraftBuyItem panelBuyItem;
        public Image imgIcon;
        public Text textName;
        public Text textCount;
        public Button BtnBuy;

        Ingredients ingredient;
        ItemTemplate itemTemplate;
        ShopTemplate shopTemplate;
        short multiply;

        /// <summary>
        /// Activates the row first, then loads the item template before computing counts, since
        /// UpdateCount reads the stored ingredient.
        /// </summary>
        public void SetIngredient(Ingredients ingredient, short multiply)
        {
            gameObject.SetActive(true);
            this.ingredient = ingredient;

            UpdateTemplate();
            UpdateCount(multiply);
        }

        public void Hide()
        {
            imgIcon.sprite = null;
            gameObject.SetActive(false);
        }

        void UpdateTemplate()
        {
            itemTemplate = ParseObjects.instance.items.GetTemplate(ingredient.item_name);

            if (itemTemplate != null)
            {
                textName.text = itemTemplate.GetNameLocalization();
                imgIcon.sprite = itemTemplate.GetIcon();
            }

            // Checks the shop by item name on its own, so the buy button still follows the shop
            // when no item template was found.
            BtnBuy.interactable = ParseObjects.instance.shop.HasItem(ingredient.item_name);
        }

        void UpdateCount()
        {
            UpdateCount(multiply);
        }

        /// <summary>
        /// Needed is the per-craft amount times the multiplier: 3 per craft at x2 needs 6, so
        /// holding 4 shows "6/4" in red. Holding 6 or more shows it in white.
        /// </summary>
        void UpdateCount(short multiply)
        {
            this.multiply = multiply;
            int current = MyPlayer.instance.items.GetItemCountByTemplateId(ingredient.item_name);
            int needed = ingredient.item_count * multiply;

            string textCurrent = needed + "/" + current;

            textCount.color = current >= needed ? Color.white : Color.red;
            textCount.text = textCurrent;
        }

        public void ClickItem()
        {
            if (panelCraft != null && itemTemplate != null)
            {
                panelCraft.FindRecipe(itemTemplate);
            }
        }

        public void ClickBuyItem()
        {
            // Always asks the buy popup for one unit. The shop lookup then picks the matching
            // pack.
            panelBuyItem.ClickItem(ingredient.item_name, 1);
        }
    }
}
