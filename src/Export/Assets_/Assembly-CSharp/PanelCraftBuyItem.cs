/*
 * Popup that offers an item from the shop. ClickItem loads the shop entry and shows its icon, pack
 * size and cost. It then shows either a buy button or a "get more gold" prompt, depending on
 * whether the player's gold covers the cost. Buying goes through the shop panel and then refreshes
 * the craft window so the new counts show up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Craft
{
    public class PanelCraftBuyItem : MonoBehaviour
    {
        public Image itemIcon;
        public Text itemCount;
        public Text itemCost;
        public GameObject btnBuyItem;
        public GameObject btnAddGold;
        public GameObject textMoreGold;
        ShopTemplate shopTemplate;

        public void ClickItem(string name, int needCount)
        {
            shopTemplate = ParseObjects.instance.shop.GetTemplateWithItemCount(name, needCount);
            itemIcon.sprite = shopTemplate.GetIcon();
            itemCount.text = "x " + shopTemplate.GetCount().ToString();
            itemCost.text = shopTemplate.cost.ToString();

            // Equal gold is enough: a cost of 50 with 50 gold shows the buy button.
            if(shopTemplate.cost <= Balance.golds)
            {
                btnBuyItem.SetActive(true);
                btnAddGold.SetActive(false);
                textMoreGold.SetActive(false);
            }
            else
            {
                btnBuyItem.SetActive(false);
                btnAddGold.SetActive(true);
                textMoreGold.SetActive(true);
            }

            Show();
        }

        public void BuyItem()
        {
            // The "Craft" argument is passed to the shop panel along with the chosen shop entry.
            SceneOption.instance.panelShop.BuyItem(shopTemplate, "Craft");
            SceneOption.instance.panelCraft.UpdatePage();
            Hide();
        }

        public void AddGold()
        {
            SceneOption.instance.panelShop.AddGold();
            Hide();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
