/*
 * Root of the shop, with three tabs whose toggles are indexed 0 item, 1 gold, 2 egg.
 * SetSelectType() reads the active toggle into selectType, and SetSelectType(type) goes the other
 * way by setting the toggles. Both finish in SetChild, which shows PanelShopItem for ITEM and
 * PanelShopGold for GOLD or EGG, hiding the other. Disabling the panel calls
 * ParseObjects.instance.ClearShop.
 */
using Survival.Obritra;
using Survival.Interface.Game.Offer;
using Survival.Interface.Game.Sales;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Shop
{
    public class PanelShop : MonoBehaviour
    {
        public PanelShopGold shopGold;
        public PanelShopItem shopItem;
        public ShopItemType selectType;
        public Toggle[] toggleGroup;

        [HideInInspector]
        public SalesPanelAddon SalesAddon;

        private void Awake()
        {
            SalesAddon = GetComponent<SalesPanelAddon>();
        }

        private void OnEnable()
        {
            SetSelectType();
        }

        private void OnDisable()
        {
            ParseObjects.instance.ClearShop();
        }

        /// <summary>
        /// An index other than 0, 1 or 2 leaves selectType unchanged.
        /// </summary>
        public void SetSelectType()
        {
            int id = GetActiveToggle();
            switch (id)
            {
                case 0:
                    selectType = ShopItemType.ITEM;
                    break;
                case 1:
                    selectType = ShopItemType.GOLD;
                    break;
                case 2:
                    selectType = ShopItemType.EGG;
                    break;
            }
            SetChild();
        }

        /// <summary>
        /// All toggles are cleared first so that only the chosen one ends up on. A type outside the
        /// three cases falls back to index 0, the item tab.
        /// </summary>
        public void SetSelectType(ShopItemType type)
        {
            foreach (var _toggle in toggleGroup)
                _toggle.isOn = false;

            int id = 0;
            switch (type)
            {
                case ShopItemType.ITEM:
                    id = 0;
                    break;
                case ShopItemType.GOLD:
                    id = 1;
                    break;
                case ShopItemType.EGG:
                    id = 2;
                    break;
            }
            toggleGroup[id].isOn = true;

            SetChild();
        }

        /// <summary>
        /// Opens the Shop tab of the options panel, finds the shop template that sells the given
        /// item, switches to the item tab, then selects that template in PanelShopItem.
        /// </summary>
        public void SelectItem(ItemTemplate template)
        {
            SceneOption.instance.panelOption.ShowGroup(OptionTabs.Shop);
            var shopTemplate = ParseObjects.instance.shop.GetTemplateWithItem(template.itemName);
            SetSelectType(ShopItemType.ITEM);
            shopItem.SelectItem(shopTemplate);
        }

        private void SetChild()
        {
            if (selectType == ShopItemType.ITEM)
            {
                shopItem.Show();
                shopGold.Hide();
            }
            else
            {
                shopGold.Show(selectType);
                shopItem.Hide();
            }
        }

        /// <summary>
        /// Returns 0 when no toggle is on.
        /// </summary>
        private int GetActiveToggle()
        {
            for (int i = 0; i < toggleGroup.Length; i++)
                if (toggleGroup[i].isOn)
                    return i;
            return 0;
        }

        public void BuyItem(ShopTemplate template, string place)
        {
            shopItem.Buy(template, place);
        }

        /// <summary>
        /// AddCoin switches this panel to the gold tab; the option panel's shop tab is then toggled
        /// through ToogleActive.
        /// </summary>
        public void AddGold()
        {
            shopItem.AddCoin();
            SceneOption.instance.panelOption.ToogleActive((int)OptionTabs.Shop);
        }
    }
}
