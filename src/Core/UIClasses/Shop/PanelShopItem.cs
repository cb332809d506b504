/*
 * Shop for items priced in gold, split into five categories. The toggle index and ShopCategory are
 * converted both ways by two dictionaries, and SetChild passes the ITEM templates of the chosen
 * category to panelSelectItem. Buy gets the sale-adjusted price and extra amount from
 * SalesChecker, then checks the gold balance and inventory room before deducting gold. It then
 * logs the spend and analytics and shows the essence-bonus rewards in RewardPanel. OnEnable shows
 * the add-coin button and resyncs the category from the toggles.
 */
using System.Collections.Generic;
using System.Linq;
using Survival.Obritra;
using Survival.Interface.Game.Sales;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Shop
{
    public class PanelShopItem : MonoBehaviour
    {
        public PanelShop panelShop;
        public GameObject panelInventoryIsFull;

        public Toggle[] toggleGroup;
        public PanelShopItemSelect panelSelectItem;

        public GameObject btnAddCoin;
        private ShopCategory _category;

        /// <summary>
        /// The two dictionaries must stay inverses of each other and follow toggleGroup's order. A
        /// toggle index above 4, or a category missing from them, throws KeyNotFoundException.
        /// </summary>
        private Dictionary<int, ShopCategory> _shopIntToCategories = new Dictionary<int, ShopCategory>
        {
            { 0, ShopCategory.Resources },
            { 1, ShopCategory.Instruments },
            { 2, ShopCategory.Weapons },
            { 3, ShopCategory.Clothes },
            { 4, ShopCategory.Buildings },
        };

        private Dictionary<ShopCategory, int> _shopCategoriesToInt = new Dictionary<ShopCategory, int>
        {
            { ShopCategory.Resources, 0},
            { ShopCategory.Instruments, 1 },
            { ShopCategory.Weapons, 2 },
            { ShopCategory.Clothes, 3},
            { ShopCategory.Buildings, 4 },
        };

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            Resources.UnloadUnusedAssets();
        }

        public void OnDisable()
        {
            panelSelectItem.imgIcon.sprite = null;
        }

        public void PanelInventoryIsFullShow()
        {
            panelInventoryIsFull.SetActive(true);
        }

        public void PanelInventoryIsFullHide()
        {
            panelInventoryIsFull.SetActive(false);
        }

        public void SetSelectType()
        {
            int id = GetActiveToggle();
            _category = _shopIntToCategories[id];
            SetChild();
        }

        public void SetSelectType(ShopCategory category)
        {
            foreach (var _toggle in toggleGroup)
                _toggle.isOn = false;

            int id = _shopCategoriesToInt[category];
            toggleGroup[id].isOn = true;

            SetChild();
        }

        public void SelectItem(ShopTemplate shopTemplate)
        {
            SetSelectType(shopTemplate.Category);
            panelSelectItem.Set(shopTemplate);
        }

        public void AddCoin()
        {
            panelShop.SetSelectType(ShopItemType.GOLD);
        }

        /// <summary>
        /// Checks each item with its amount raised by addAmount and fails at the first one the
        /// player cannot take.
        /// </summary>
        public bool CheckAddItem(ShopTemplate shopTemplate, int addAmount)
        {
            for (int i = 0; i < shopTemplate.items.Length; i++)
            {
                string name = shopTemplate.items[i].name;
                int amount = shopTemplate.items[i].amount + addAmount;
                if (!MyPlayer.instance.CheckAddItem(name, amount))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// amount is the gold price and additional is the extra units added to each item: an item
        /// of 5 with additional 2 is granted as 7.
        /// </summary>
        public void Buy(ShopTemplate template, string place)
        {
            int amount;
            int additional;
            SalesChecker.Instance.GetCurrentCostAmount(template, out amount, out additional);

            // Not enough gold returns without any message.
            if (Balance.golds < amount)
                return;

            var items = template.items.Select(i => new ShopTemplateActionsItems(i.name, i.amount + additional)).ToArray();
            var bonus = EssencesBonusManager.Instance.CheckForBonus(items, template.money, template.pet,
    EssenceSourceEnum.shop);

            // The capacity check uses the template items plus additional, not the bonus-adjusted
            // list built above.
            if (!CheckAddItem(template, additional))
            {
                PanelInventoryIsFullShow();
                return;
            }
            // Gold is deducted only after both the balance and inventory checks have passed.
            Balance.golds -= amount;
            AtomicActionChecker.AddAction(new AtomicSpend
            {
                Position = new Coordinate
                {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z
                },
                Time = MyNetworkTime.Instance.GetTimeUTC(),
                From = new ActionEntityWhereFromShop
                {
                    Name = "Gold"
                },
                What = new ActionEntityWhatCurrency
                {
                    Name = "Gold",
                    Subtype = Currency.GOLD,
                    Amount = amount
                }
            });
            Analytics.ResourceEvent(template, place);
            
            Offer.RewardPanel.Instance.Show(bonus.items, bonus.money, bonus.pet, Currency.GOLD, new ActionEntityWhereFromShop());
        }

        private void OnEnable()
        {
            btnAddCoin.gameObject.SetActive(true);

            SetSelectType();
        }

        private void SetChild()
        {
            panelSelectItem.Set(ParseObjects.instance.shop.GetTemplatesType(ShopItemType.ITEM, _category));
        }

        private int GetActiveToggle()
        {
            for (int i = 0; i < toggleGroup.Length; i++)
                if (toggleGroup[i].isOn)
                    return i;
            return 0;
        }
    }
}
