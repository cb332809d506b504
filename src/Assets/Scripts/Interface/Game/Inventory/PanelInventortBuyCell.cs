/*
 * Offer cell for buying a bigger bag. It shows the bag cost and enables buy only when the gold
 * balance covers it. A successful purchase redraws the inventory page in place, and add-coin
 * switches to the shop's gold tab and hides the cell.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Inventory
{
    public class PanelInventortBuyCell : MonoBehaviour
    {
        public GameObject btnAddCoin;
        public Button buyBtn;
        public Text textCost;

        public void Show()
        {
            btnAddCoin.gameObject.SetActive(true);
            gameObject.SetActive(true);
            UpdateData();
        }
        private void UpdateData()
        {
            buyBtn.interactable = Balance.golds >= MyPlayer.instance.bag.cost;
            textCost.text = MyPlayer.instance.bag.cost.ToString();
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }
        public void BtnBuy()
        {
            if (MyPlayer.instance.BuyBag())
            {
                // -1 keeps the current page, because ShowPage only assigns page when it is 0 or
                // more.
                SceneOption.instance.panelInventory.ShowPage(-1);
                UpdateData();
            }
        }
        public void AddCoin()
        {
            SceneOption.instance.panelOption.ShowGroup(OptionTabs.Shop);
            SceneOption.instance.panelShop.SetSelectType(ShopItemType.GOLD);
            Hide();
        }
    }
}
