/*
 * Show pulls the current offers from OfferChecker, fills the scroll and selects one by name.
 * UpdateSelectedOffer marks the chosen offer looked and fills its texts, and Update keeps the time
 * and price current every frame. BtnBuyClick takes payment for the selected offer, then shows its
 * rewards and hands over to UpdateBuyOffer, which records the purchase in OfferChecker and reopens
 * the window on the same name. _buyingOffer carries a real-money offer from the click to the
 * store's later call of UpdateBuyOffer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Survival.Obritra;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Offer
{
    // The offer window: the current offers in a scroll, the selected one's text, rewards, price and time left.
    // Real-money offers go through the store (PanelShopGold grants them on EventBuyItem and calls UpdateBuyOffer),
    // gold and egg offers are paid from the balance, ad offers after their count of rewarded videos.
    public class PanelOfferBuy : MonoBehaviour
    {
        public static PanelOfferBuy Instance;

        public OfferScroll Scroll;
        public GoToShop GoToShop;
        public Image OfferImage;
        public Text OfferText;
        public Text RewardsText;
        public Text CostText;
        public Text OldCostText;
        public Text TimeText;

        private List<Offer> _offers;
        private Offer _selectedOffer;
        /// <summary>
        /// Holds a real-money offer from the store request until UpdateBuyOffer; the other
        /// currencies set it just before calling that method.
        /// </summary>
        private Offer _buyingOffer;

        public void Init()
        {
            Instance = this;
            // Before any Show the window starts hidden.
            if (_offers == null)
            {
                gameObject.SetActive(false);
            }
        }

        public void Show()
        {
            Show(string.Empty);
        }

        public void Show(string name)
        {
            _offers = OfferChecker.Instance.GetCurrentOffers();
            if (_offers.Count == 0)
            {
                Hide();
                return;
            }
            // A name not among the current offers, such as the empty one from Show(), selects the
            // first, which has the lowest Sort.
            Offer selected = _offers.Find(x => x.Name == name) ?? _offers[0];
            gameObject.SetActive(true);
            Scroll.SetOffers(_offers, selected.Name);
            UpdateSelectedOffer(selected.Name);
        }

        public void Hide()
        {
            _selectedOffer = null;
            gameObject.SetActive(false);
            // The canvas is switched off only when no reward panel is showing.
            if (RewardPanel.Instance == null || !RewardPanel.Instance.gameObject.activeSelf)
            {
                CanvasSwitcher.SwitchOffCanvas(transform.root.GetComponent<Canvas>());
            }
        }

        public void UpdateSelectedOffer(string name)
        {
            // Names not in the shown list are ignored, and the previous selection stays.
            Offer offer = _offers == null ? null : _offers.Find(x => x.Name == name);
            if (offer == null)
            {
                return;
            }
            _selectedOffer = offer;
            OfferChecker.Instance.LookOffer(offer);
            foreach (OfferBox box in Scroll.OfferBoxesList)
            {
                box.Selected.Value = box.Name == name;
                if (box.Name == name)
                {
                    box.Looked.Value = true;
                }
            }

            InterfaceParams view = offer.InterfaceParams ?? new InterfaceParams();
            OfferImage.sprite = MyLoad.sprite($"icon/offer/{view.ImagePath}", false);
            OfferText.text = string.IsNullOrEmpty(view.OfferText) ? string.Empty : Localization.GetText(view.OfferText);
            OldCostText.text = offer.OldCost > 0 ? offer.OldCost.ToString() : string.Empty;
            RewardsText.text = GetRewardsText(offer);
            // Called at once so the time and price are filled before the next frame.
            Update();
        }

        public void BtnBuyClick()
        {
            Offer offer = _selectedOffer;
            DateTime now = MyNetworkTime.Instance.GetTimeUTC();
            // No purchase without network time or after the offer's end, measured on the same
            // network time.
            if (offer == null || !MyNetworkTime.Instance.isNetworkTime || now > OfferChecker.Instance.GetEndTime(offer))
            {
                return;
            }
            switch (offer.Currency)
            {
                case Currency.REAL:
                    // Real money stops here; rewards come later through the store and
                    // UpdateBuyOffer.
                    _buyingOffer = offer;
                    MyIAP.instance.Buy(offer.Name);
                    return;
                case Currency.ADS:
                    AdsProperty ads = offer.AdsProperty;
                    // Between views the ad offer waits until DelayStop.
                    if (ads != null && now < ads.DelayStop)
                    {
                        return;
                    }
                    if (!MyAppodeal.showRewardedVideo("Offer"))
                    {
                        WorldEvents.VideoNotLoad();
                        return;
                    }
                    Analytics.OfferStatistic("Ads", offer.Name);
                    // Each view lowers CurrentCount, and rewards come only when it reaches zero;
                    // with Count 3 the third view pays out, and the first two only start a Delay.
                    if (ads != null && --ads.CurrentCount > 0)
                    {
                        ads.DelayStop = now.AddSeconds(ads.Delay);
                        OfferChecker.Instance.SaveAllOffers();
                        return;
                    }
                    break;
                default:
                    // The balance must reach the cost, and its ceiling is taken off, so a cost of
                    // 4.2 removes 5.
                    if (Balance.Get(offer.Currency) < offer.Cost)
                    {
                        GoToShop.PanelShow(offer.Currency);
                        return;
                    }
                    Balance.Add(offer.Currency, -(int)Math.Ceiling(offer.Cost));
                    Analytics.OfferStatistic(offer.Currency.ToString(), offer.Name);
                    if (SceneIsland.instance != null)
                    {
                        AtomicActionChecker.AddAction(new AtomicSpend
                        {
                            Position = new Coordinate
                            {
                                X = SceneIsland.instance.player.position.x,
                                Z = SceneIsland.instance.player.position.z
                            },
                            Time = now,
                            From = new ActionEntityWhereFromOffer { Name = offer.Name },
                            What = new ActionEntityWhatCurrency
                            {
                                Name = offer.Currency.ToString(),
                                Subtype = offer.Currency,
                                Amount = offer.Cost
                            }
                        });
                    }
                    break;
            }

            ShopTemplateActionsItems[] items;
            ShopTemplateActionsMoney[] money;
            ShopTemplateActionsPet[] pets;
            GetRewards(offer, out items, out money, out pets);
            // Rewards pass through the essence bonus check, and the panel shows that result rather
            // than the raw rewards.
            ShopTemplate bonus = EssencesBonusManager.Instance.CheckForBonus(items, money, pets, EssenceSourceEnum.offers);
            RewardPanel.Instance.Show(bonus.items, bonus.money, bonus.pet, offer.Currency, new ActionEntityWhereFromOffer { Name = offer.Name });
            if (offer.IsNoAds)
            {
                Balance.noAds = true;
            }
            Analytics.BuyOffer(offer.Name);
            WorldEvents.EventOfferBuy();
            _buyingOffer = offer;
            UpdateBuyOffer();
        }

        public void UpdateBuyOffer()
        {
            // A pending store purchase takes priority over the selection and is cleared, so it is
            // recorded once.
            Offer offer = _buyingOffer ?? _selectedOffer;
            _buyingOffer = null;
            if (offer == null)
            {
                return;
            }
            OfferChecker.Instance.BuyOffer(offer);
            if (gameObject.activeSelf)
            {
                // Reopens on the same name; a one-buy offer is gone by then, so the first
                // remaining offer is selected, or the window hides when none is left.
                Show(offer.Name);
            }
        }

        private void Update()
        {
            if (_selectedOffer == null)
            {
                return;
            }
            TimeSpan left = OfferChecker.Instance.GetEndTime(_selectedOffer) - MyNetworkTime.Instance.GetTimeUTC();
            if (left < TimeSpan.Zero)
            {
                left = TimeSpan.Zero;
            }
            // Ends over a year away, such as offers without TimeParams, show no time; hours are
            // not wrapped, so 50 hours reads 50:00:00.
            TimeText.text = left.TotalDays > 365 ? string.Empty : string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
            CostText.text = GetCostText(_selectedOffer);
        }

        private static string GetCostText(Offer offer)
        {
            switch (offer.Currency)
            {
                case Currency.REAL:
                    return MyIAP.instance.GetLocalizedPriceString(offer.Name);
                case Currency.ADS:
                    AdsProperty ads = offer.AdsProperty;
                    // Views done out of views needed: with Count 3, one view reads 1/3.
                    return ads == null ? string.Empty : string.Format("{0}/{1}", ads.Count - ads.CurrentCount, ads.Count);
                default:
                    return offer.Cost.ToString();
            }
        }

        private static void GetRewards(Offer offer, out ShopTemplateActionsItems[] items, out ShopTemplateActionsMoney[] money,
            out ShopTemplateActionsPet[] pets)
        {
            if (offer.Card != null)
            {
                // Card offers show and grant only interval 0 here; later intervals come from
                // OfferChecker's card claims.
                OfferChecker.Instance.CheckCard(offer, 0, out items, out money, out pets);
                return;
            }
            RewardCollection rewards = offer.ValuableRewards ?? new RewardCollection();
            items = rewards.Items;
            money = rewards.Money;
            pets = rewards.Pet;
        }

        private static string GetRewardsText(Offer offer)
        {
            ShopTemplateActionsItems[] items;
            ShopTemplateActionsMoney[] money;
            ShopTemplateActionsPet[] pets;
            GetRewards(offer, out items, out money, out pets);
            StringBuilder text = new StringBuilder();
            foreach (ShopTemplateActionsItems item in items ?? new ShopTemplateActionsItems[0])
            {
                text.AppendLine((item.itemInfo != null ? item.itemInfo.GetNameLocalization() : item.name) + " x" + item.amount);
            }
            foreach (ShopTemplateActionsMoney m in money ?? new ShopTemplateActionsMoney[0])
            {
                text.AppendLine(Balance.GetNameLocalization(m.currency) + " x" + m.amount);
            }
            foreach (ShopTemplateActionsPet pet in pets ?? new ShopTemplateActionsPet[0])
            {
                // Pets show their localized name only, with no amount.
                text.AppendLine(Localization.GetText("#" + pet.name));
            }
            // TrimEnd drops the final line break.
            return text.ToString().TrimEnd();
        }
    }
}
