/*
 * Shows one ingredient row: the icon and localized name of the item template, plus the amount. An
 * unknown item name leaves the previous icon and name in place but still updates the count.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Shop
{
    public class PanelShopItemIngredientTemplate : MonoBehaviour
    {
        public Image imgIcon;
        public Text textName;
        public Text textCount;

        public void SetIngredient(ShopTemplateActionsItems ingredient)
        {
            gameObject.SetActive(true);

            var template = ParseObjects.instance.items.GetTemplate(ingredient.name);
            if (template != null)
            {
                textName.text = template.GetNameLocalization();
                imgIcon.sprite = template.GetIcon();
            }

            textCount.text = ingredient.amount.ToString();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
