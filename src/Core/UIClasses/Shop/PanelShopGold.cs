/*
 * Lists real-money packs of one type (GOLD or EGG) in a strip of pooled slot objects, and grants
 * rewards when a purchase completes. Show fills the slots through SetChild and asks MyIAP to
 * process outstanding purchases; BuyItem starts a store purchase by template name. Completions
 * arrive as EventBuyItem, subscribed in Init. The name is matched against shop templates first,
 * then offers; the purchase is logged, currency is scaled by any active category bonus sale and
 * the essence bonus is applied before RewardPanel shows the result. The strip's width is set on
 * Show and again on the next Update.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using Survival.Obritra;
using Survival.Interface.Game.Offer;
using Survival.Interface.Game.Sales;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Shop
{
    public class PanelShopGold : MonoBehaviour
    {
        public PanelWaitLoading panelLoading;
        public RectTransform panelContentRectTransform;
        public RectTransform panelTemplateRectTransform;
        public RewardPanel RewardPanel;

        public SalesPanelAddon SalesAddon;

        /// <summary>
        /// Set by Show so that Update runs UpdateContent once more on the next frame.
        /// </summary>
        private bool needUpdate;
        private void Awake()
        {
            SalesAddon = GetComponent<SalesPanelAddon>();
        }

        private ShopItemType selectType;
        /// <summary>
        /// Pool of slot objects; it grows in GetChild and never shrinks, and slots beyond the
        /// current pack count are hidden.
        /// </summary>
        private readonly List<PanelShopSlotTemplate> childObject = new List<PanelShopSlotTemplate>();
        private List<ShopTemplate> selectItems = new List<ShopTemplate>();

        public void Show(ShopItemType type)
        {
            selectType = type;
            gameObject.SetActive(true);
            needUpdate = true;
            SetChild();
            MyIAP.instance.UpdateIssuePurchase();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            Resources.UnloadUnusedAssets();
        }

        public void Init()
        {
            Events.instance.AddListener<EventBuyItem>(BuyItemListener);
        }

        public void OnDisable()
        {
            foreach (var _template in childObject)
                _template.Hide();
            selectItems.Clear();
            MApplication.fullMenu = true;
        }

        private void OnDestroy()
        {
            Events.instance.RemoveListener<EventBuyItem>(BuyItemListener);
        }

        private bool TryGetTemplate(EventBuyItem arg, out ShopTemplate template)
        {
            template = ParseObjects.instance.shop.GetTemplate(arg.name);
            if (template != null)
            {
                return true;
            }
            return false;
        }

        private bool TryGetOffer(EventBuyItem arg, out Offer.Offer offer)
        {
            offer = OfferChecker.Instance.GetOffer(arg.name);
            if (offer != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies only when the current active sale is a CategoryBonusSale. Returns the first
        /// entry whose SaleCategory equals cat; otherwise pars is null and the result is false.
        /// </summary>
        private bool CheckBonus(ShopCategory cat, out CategoryBonusSaleParams pars)
        {
            CategoryBonusSale bonusSale;
            if (CastHelper.Cast(SalesChecker.Instance.CurrentSale.ActiveSale, out bonusSale))
            {
                List<CategoryBonusSaleParams> matching =
                    bonusSale.CategoriesSale.AsEnumerable().Where(q => q.SaleCategory == cat).ToList();
                if (matching.Any())
                {
                    pars = matching.ToList()[0];
                    return true;
                }
            }
            pars = null;
            return false;
        }

        /// <summary>
        /// Shop templates take precedence over offers with the same name. If neither matches, only
        /// the counter and BuyItemEnd at the end run.
        /// </summary>
        private void BuyItemListener(EventBuyItem arg)
        {
            ShopTemplate template;
            Offer.Offer offer;
            if (TryGetTemplate(arg, out template))
            {
                if (template.isNoAds)
                    Balance.noAds = true;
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
                        Name = "REAL"
                    },
                    What = new ActionEntityWhatCurrency
                    {
                        Name = "REAL",
                        Subtype = Currency.REAL,
                        LocalCurrency = MyIAP.instance.GetLocalizedPriceString(arg.name)
                    }
                });
                Analytics.BuyInapp(template.name);
                CategoryBonusSaleParams pars;

                // Builds new money entries so the bonus multiplier below never alters
                // template.money itself.
                List<ShopTemplateActionsMoney> moneys = template.money.Select(m => new ShopTemplateActionsMoney(m.name, m.currency, m.amount)).ToList();
                foreach (ShopTemplateActionsMoney _money in moneys)
                {
                    // Amounts are floored after scaling: 100 gold at coefficient 1.5 gives 150,
                    // and 99 at 1.25 gives 123.75, floored to 123.
                    if (_money.currency == Currency.GOLD &&
                        CheckBonus(ShopCategory.GOLD, out pars))
                        _money.amount = Mathf.FloorToInt(_money.amount*pars.SaleQuantityCoef);

                    if (_money.currency == Currency.CRYSTAL_EGG &&
                        CheckBonus(ShopCategory.CRYSTAL_EGG, out pars))
                        _money.amount = Mathf.FloorToInt(_money.amount*pars.SaleQuantityCoef);
                }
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
                        Name = "REAL"
                    },
                    What = new ActionEntityWhatCurrency
                    {
                        Name = "REAL",
                        Subtype = Currency.REAL,
                        LocalCurrency = MyIAP.instance.GetLocalizedPriceString(arg.name)
                    }
                });
                var bonus = EssencesBonusManager.Instance.CheckForBonus(template.items, moneys.ToArray(), template.pet, EssenceSourceEnum.shop);
                RewardPanel.Instance.Show(bonus.items, bonus.money, bonus.pet, Currency.REAL, new ActionEntityWhereFromShop
                {
                    Name = "Shop"
                });
            }
            else if (TryGetOffer(arg, out offer))
            {
                Analytics.BuyOffer(offer.Name);
                Analytics.OfferStatistic("Inapp", offer.Name);
                ShopTemplateActionsItems[] items;
                ShopTemplateActionsMoney[] money;
                ShopTemplateActionsPet[] pets;

                AtomicActionChecker.AddAction(new AtomicSpend
                {
                    Position = new Coordinate
                    {
                        X = SceneIsland.instance.player.position.x,
                        Z = SceneIsland.instance.player.position.z
                    },
                    Time = MyNetworkTime.Instance.GetTimeUTC(),
                    From = new ActionEntityWhereFromOffer
                    {
                        Name = "REAL"
                    },
                    What = new ActionEntityWhatCurrency
                    {
                        Name = "REAL",
                        Subtype = Currency.REAL,
                        LocalCurrency = MyIAP.instance.GetLocalizedPriceString(arg.name)
                    }
                });

                // An offer without a card rewards its ValuableRewards as they are; with a card,
                // CheckCard with index 0 fills the three reward arrays.
                if (offer.Card == null)
                {
                    items = offer.ValuableRewards.Items;
                    money = offer.ValuableRewards.Money;
                    pets = offer.ValuableRewards.Pet;
                }
                else
                {
                    OfferChecker.Instance.CheckCard(offer, 0, out items, out money, out pets);
                }
                var bonus = EssencesBonusManager.Instance.CheckForBonus(items, money, pets, EssenceSourceEnum.offers);
                RewardPanel.Instance.Show(bonus.items, bonus.money, bonus.pet, Currency.REAL,
                new ActionEntityWhereFromShop
                {
                    Name = "Shop"
                });
                if (offer.IsNoAds)
                    Balance.noAds = true;
                WorldEvents.EventOfferBuy();
                PanelOfferBuy.Instance.UpdateBuyOffer();
            }
            // Runs for every EventBuyItem, matched or not.
            GPGSLogin.BuyItem++;
            WorldEvents.BuyItemEnd();
        }

        /// <summary>
        /// Width is the first slot's width times the pack count: slots 200 wide and 5 packs give
        /// 1000. GetChild(0) creates a slot when the pool is empty, even if the count is 0.
        /// </summary>
        public void UpdateContent()
        {
            int count = selectItems.Count;

            RectTransform rt = GetChild(0).GetComponent<RectTransform>();
            float x = rt.sizeDelta.x * count;
            float y = panelContentRectTransform.sizeDelta.y;
            panelContentRectTransform.sizeDelta = new Vector2(x, y);
        }

        /// <summary>
        /// Fills one slot per template of selectType in order and hides any pooled slots left over
        /// from a longer list.
        /// </summary>
        private void SetChild()
        {
            selectItems = ParseObjects.instance.shop.GetTemplatesType(selectType);
            int count = (selectItems.Count);

            UpdateContent();
            for (int i = 0; i < count; i++)
            {
                PanelShopSlotTemplate slot = GetChild(i);
                slot.SetTemplate(selectItems[i]);
            }
            for (int i = count; i < childObject.Count; i++)
            {
                PanelShopSlotTemplate slot = GetChild(i);
                slot.Hide();
            }
        }

        public void BuyItem(ShopTemplate template)
        {
            MyIAP.instance.Buy(template.name);
        }

        /// <summary>
        /// Lazily clones the template until index i exists, so the pool always covers 0..i.
        /// SetParent keeps world scale by default, hence the reset of localScale to one.
        /// </summary>
        private PanelShopSlotTemplate GetChild(int i)
        {
            while (i >= childObject.Count)
            {
                GameObject child = Instantiate(panelTemplateRectTransform.gameObject);
                var rt = child.GetComponent<RectTransform>();
                child.SetActive(true);
                child.name = "Item_" + i;
                rt.SetParent(panelContentRectTransform);
                child.transform.localScale = Vector3.one;
                var panelTemplate = child.GetComponent<PanelShopSlotTemplate>();
                childObject.Add(panelTemplate);
            }
            return childObject[i];
        }

        private void Update()
        {
            if(needUpdate)
            {
                needUpdate = false;
                UpdateContent();
            }
        }
    }
}
