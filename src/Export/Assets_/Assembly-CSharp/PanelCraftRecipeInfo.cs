/*
 * Card for the selected recipe's product: its name, stats or description, icon, the owned count
 * and a shop button. Its calls to ShowInfo, ShowNeedType and HideInfo forward the remembered item
 * to the PanelCraftInfo popup. PanelCraft and ClickBuyItem rely on Show having stored an item
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Craft
{
    public class PanelCraftRecipeInfo : MonoBehaviour
    {
        public PanelCraftBuyItem panelBuyItem;
        public PanelCraftInfo craftInfo;
        public Text textName;
        public Text textInfo;
        public Image imgIcon;
        public Image imgCount;
        public Text textCount;
        public Button BtnBuy;

        ItemTemplate selectItem;

        public void OnDisable()
        {
            imgIcon.sprite = null;
        }

        /// <summary>
        /// The product template is looked up under the recipe's own name.
        /// </summary>
        public void Show(RecipeTemplate recipe)
        {
            Show(ParseObjects.instance.items.GetTemplate(recipe.recipe_name));
        }

        public void Show(ItemTemplate item)
        {
            // Set before the null check, so a null item leaves the buy button disabled while the
            // rest of the card keeps the previous item.
            BtnBuy.interactable = item != null && ParseObjects.instance.shop.HasItem(item.itemName);

            if (item == null)
            {
                return;
            }

            selectItem = item;
            textName.text = item.GetNameLocalization();

            // Equippable items show stats followed by durability. Everything else shows its
            // description text.
            if (item.is_for_equip)
            {
                textInfo.text = item.GetStatsLocalization() + item.GetDurabilityLocalization();
            }
            else
            {
                textInfo.text = item.GetDescriptionLocalization();
            }

            imgIcon.sprite = item.GetIcon();
            UpdateCount();
        }

        public void UpdateCount()
        {
            int count = MyPlayer.instance.items.GetItemCountByTemplateId(selectItem.itemName);

            // The count badge is hidden when the player owns none of the item.
            if (count > 0)
            {
                imgCount.gameObject.SetActive(true);
                textCount.text = count.ToString();
            }
            else
                imgCount.gameObject.SetActive(false);
        }

        public void ShowInfo()
        {
            craftInfo.Show(selectItem);
        }

        public void ShowNeedType()
        {
            craftInfo.ShowNeedType(selectItem);
        }

        public void HideInfo()
        {
            craftInfo.Hide();
        }

        public void ClickBuyItem()
        {
            panelBuyItem.ClickItem(selectItem.itemName, 1);
        }
    }
}
