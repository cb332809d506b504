/*
 * Runs a timed cycle that alternates between an active automatic sale and an idle pause of random
 * length, measured on network time. Init sets up the HasSales flag, runs CheckSales once and then
 * every three seconds. Each check does one of two things: once the pause has elapsed it draws a
 * weighted random sale from the configured list, or once the active sale has run out it clears it
 * and draws a new pause. The resulting flag shows or hides the sales button, with a sprite picked
 * from the sale's first category, and SalesPanelAddon is refreshed after each check. All of this
 * state lives in CurrentSale, which comes from ParseObjects and is written back by SaveAllSales.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;


namespace Survival.Interface.Game.Sales
{
    public class SalesChecker : MonoBehaviour
    {
        /// <summary>
        /// Created in Init; its subscription shows or hides the sales button whenever the value set
        /// by CheckSales is pushed.
        /// </summary>
        public BoolReactiveProperty HasSales;
        /// <summary>
        /// Set by SaleCatChoose during SaleCheck, then read by SalesGroopChoose and SalesButtonShow
        /// to pick the shop tab and the button sprite.
        /// </summary>
        SaleType _saleType;
        
        [HideInInspector]
        public CurrentUserSale CurrentSale;
        public Button SalesButton;
        public Image SalesButtonImage;
        public Sprite ItemSale;
        public Sprite GoldSale;
        public Sprite EggSale;
        public SalesPanelAddon SalesAddon;

        /// <summary>
        /// Holds the three-second check subscription so it can be cleared on scene unload or quit.
        /// </summary>
        CompositeDisposable _disposables = new CompositeDisposable();

        /// <summary>
        /// Open interval on both ends: with StartTime 12:00:00 and Duration 3600, the sale counts
        /// only after 12:00:00 and before 13:00:00.
        /// </summary>
        private bool CheckTime(Sale sale)
        {
            var netTime = MyNetworkTime.Instance.GetTimeUTC();
            return netTime > sale.StartTime && netTime < sale.StartTime.AddSeconds(sale.Duration);
        }

        private void Start()
        {
            // ClearDisposables removes itself, so only the first scene unload after Start clears
            // the subscription.
            SceneManager.sceneUnloaded += ClearDisposables;
        }

        /// <summary>
        /// Opens the shop tab, then preselects the shop section that matches the kind of the
        /// current sale; an unmatched _saleType leaves the section unchanged.
        /// </summary>
        public void SalesGroopChoose()
        {
            SceneOption.instance.panelOption.ShowGroup(OptionTabs.Shop);

            switch (_saleType)
            {
                case SaleType.Egg:
                    SceneOption.instance.panelShop.SetSelectType(ShopItemType.EGG);
                    break;
                case SaleType.Item:
                    SceneOption.instance.panelShop.SetSelectType(ShopItemType.ITEM);
                    break;
                case SaleType.Gold:
                    SceneOption.instance.panelShop.SetSelectType(ShopItemType.GOLD);
                    break;
            }
        }

        /// <summary>
        /// Weighted random pick. Running sums are built from the weights, and the first sum that
        /// reaches the random value wins. Example: weights 2, 3, 5 give sums 2, 5, 10; a roll of
        /// 4.2 passes index 0 (4.2 &gt; 2) and stops at index 1. The array must not be empty,
        /// because the loop reads accumSums from index zero.
        /// </summary>
        private void ChooseNewSale(Sale[] sales)
        {
            float maxSum = 0;
            List<float> accumSums = new List<float>();
            foreach (var sale in sales)
            {
                float currentSum = maxSum + sale.Weight;
                accumSums.Add(currentSum);
                maxSum = currentSum;
            }

            var rand = UnityEngine.Random.Range(0, maxSum);
            var ind = 0;
            while (rand > accumSums[ind])
            {
                ind++;
            }

            // Stamping the start time now makes CheckTime count the sale's Duration from the
            // moment it was chosen.
            CurrentSale.ActiveSale = sales.ToList()[ind];
            CurrentSale.ActiveSale.StartTime = MyNetworkTime.Instance.GetTimeUTC();

            // Tries the four concrete sale kinds in turn and stores the first match back into
            // ActiveSale.
            GroupDiscountGoodSale discGroupSale;
            if (CastHelper.Cast<GroupDiscountGoodSale>(CurrentSale.ActiveSale, out discGroupSale))
                CurrentSale.ActiveSale = discGroupSale;
            else
            {
                GroupBonusGoodSale bonusGroupSale;
                if (CastHelper.Cast<GroupBonusGoodSale>(CurrentSale.ActiveSale, out bonusGroupSale))
                    CurrentSale.ActiveSale = bonusGroupSale;
                else
                {
                    CategoryBonusSale bonusCatSale;
                    if (CastHelper.Cast<CategoryBonusSale>(CurrentSale.ActiveSale, out bonusCatSale))
                        CurrentSale.ActiveSale = bonusCatSale;
                    else
                    {
                        CategoryDiscountSale discSale;
                        if (CastHelper.Cast<CategoryDiscountSale>(CurrentSale.ActiveSale, out discSale)) 
                            CurrentSale.ActiveSale = discSale;
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the item's normal cost, truncated to int, and no bonus. The first matching
        /// sale kind then overrides one of the two outputs, and the method returns true only if the
        /// item is covered by that sale. Group sales match the item by name; category sales match
        /// it by its category.
        /// </summary>
        public bool GetCurrentCostAmount(ShopTemplate shopItem, out int newCost, out int addAmount)
        {
            GroupDiscountGoodSale discGroupSale;
            GroupBonusGoodSale bonusGroupSale;
            CategoryBonusSale bonusCatSale;
            CategoryDiscountSale discSale;
            var result = false;
            
            newCost = (int)shopItem.cost;
            addAmount = 0;
            
            if (CastHelper.Cast(CurrentSale.ActiveSale, out discGroupSale))
            {
                var element = discGroupSale.SaleGoods.ToList().Find(x => x.ShopName == shopItem.name);

                if (element != null)
                {
                    newCost = (int)element.ShopNewCost;
                    result = true;
                }
            }
            else if (CastHelper.Cast(CurrentSale.ActiveSale, out bonusGroupSale))
            {
                var element = bonusGroupSale.SaleGoods.ToList().Find(x => x.ShopName == shopItem.name);
                
                if (element != null)
                {
                    addAmount = element.AddItemsAmount;
                    result = true;
                }
            }
            else if (CastHelper.Cast(CurrentSale.ActiveSale, out bonusCatSale))
            {
                var element = bonusCatSale.CategoriesSale.ToList().Find(x => x.SaleCategory == shopItem.Category);

                if (element != null)
                {
                    // Only the first bundled item's amount counts. Example: amount 10 and coef 1.5
                    // give FloorToInt(10 * 0.5) = 5 extra.
                    addAmount = Mathf.FloorToInt(shopItem.items[0].amount * (element.SaleQuantityCoef - 1));
                    result = true;
                }
            }
            else if (CastHelper.Cast(CurrentSale.ActiveSale, out discSale))
            {
                var element = discSale.CategoriesSale.ToList().Find(x => x.SaleCategory == shopItem.Category);

                if (element != null)
                {
                    // Example: cost 99 and coef 0.8 give FloorToInt(79.2) = 79.
                    newCost = Mathf.FloorToInt(shopItem.cost * element.SaleCostCoef);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Records both the pause length and its start; SaleCheck waits until start plus that many
        /// seconds before it draws the next sale.
        /// </summary>
        private void ChooseNewDownTime()
        {
            var downTime = UnityEngine.Random.Range(ParseObjects.instance.Sales.DownTimeMin,
                ParseObjects.instance.Sales.DownTimeMax);
            CurrentSale.CurrentDownTime = downTime;
            CurrentSale.CurrentDownTimeStart = MyNetworkTime.Instance.GetTimeUTC();
        }

        /// <summary>
        /// Two-state step. With no sale, it draws one only once the pause is over. With a sale that
        /// has run out, it clears it and starts a new pause, so a new sale never follows in the
        /// same call. The button kind comes from the first listed category of a category sale;
        /// group sales always map through Weapons, which gives the item kind.
        /// </summary>
        private bool SaleCheck()
        {
            bool hasSale = false;

            var sales = ParseObjects.instance.Sales.AutoSales;

            if (CurrentSale.ActiveSale == null)
            {
                if (MyNetworkTime.Instance.GetTimeUTC() >
                    CurrentSale.CurrentDownTimeStart.AddSeconds(CurrentSale.CurrentDownTime))
                {
                    ChooseNewSale(sales);
                }
            }
            else
            {
                if (!CheckTime(CurrentSale.ActiveSale))
                {
                    CurrentSale.ActiveSale = null;
                    ChooseNewDownTime();
                }
            }

            if (CurrentSale.ActiveSale != null)
            {
                hasSale = true;
                
                CategoryBonusSale bonusCatSale;
                if (CastHelper.Cast<CategoryBonusSale>(CurrentSale.ActiveSale, out bonusCatSale))
                {
                    SaleCatChoose(bonusCatSale.CategoriesSale[0].SaleCategory);
                }
                else
                {
                    CategoryDiscountSale discSale;
                    if (CastHelper.Cast<CategoryDiscountSale>(CurrentSale.ActiveSale, out discSale))
                    {
                        SaleCatChoose(discSale.CategoriesSale[0].SaleCategory);
                    }
                    else
                    {
                        SaleCatChoose(ShopCategory.Weapons);
                    }
                }
            }
            
            return hasSale;
        }

        /// <summary>
        /// The five item categories map to the item kind, CRYSTAL_EGG to egg and GOLD to gold; any
        /// other value leaves _saleType as it was.
        /// </summary>
        void SaleCatChoose(ShopCategory cat)
        {
            switch (cat)
            {
                case ShopCategory.Resources:
                    _saleType = SaleType.Item;
                    break;
                case ShopCategory.Instruments:
                    _saleType = SaleType.Item;
                    break;
                case ShopCategory.Weapons:
                    _saleType = SaleType.Item;
                    break;
                case ShopCategory.Clothes:
                    _saleType = SaleType.Item;
                    break;
                case ShopCategory.Buildings:
                    _saleType = SaleType.Item;
                    break;
                case ShopCategory.CRYSTAL_EGG:
                    _saleType = SaleType.Egg;
                    break;
                case ShopCategory.GOLD:
                    _saleType = SaleType.Gold;
                    break;
            }
        }

        /// <summary>
        /// Without network time it returns early, leaving the flag, the sale state and the panel
        /// untouched.
        /// </summary>
        public void CheckSales()
        {
            if (!MyNetworkTime.Instance.isNetworkTime)
                return;

            HasSales.Value = SaleCheck();
            SalesAddon.UpdateCurrentSale();
        }

        /// <summary>
        /// Hiding returns early, so the sprite is only changed while the button is shown.
        /// </summary>
        void SalesButtonShow(bool show)
        {
            SalesButton.gameObject.SetActive(show);

            if (show == false)
                return;

            switch (_saleType)
            {
                case SaleType.Egg:
                    SalesButtonImage.sprite = EggSale;
                    break;
                case SaleType.Gold:
                    SalesButtonImage.sprite = GoldSale;
                    break;
                case SaleType.Item:
                    SalesButtonImage.sprite = ItemSale;
                    break;
            }
        }

        /// <summary>
        /// Assigned in Awake and read by SalesPanelAddon to reach CurrentSale; the most recently
        /// awakened instance wins.
        /// </summary>
        public static SalesChecker Instance;

        private void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            // Must run first: the addon's refresh goes through Instance and fills CurrentSale from
            // ParseObjects while it is still null, and the CheckSales call below depends on that.
            SalesAddon.Init();
            
            HasSales = new BoolReactiveProperty();
            // UniRx pushes the current value on subscribe, so the button is hidden at once until a
            // check finds a sale.
            HasSales.Subscribe(x => { SalesButtonShow(x); });

            CheckSales();

            CurrentSale = ParseObjects.instance.CurrentUserSale;

            // Keeps checking every three seconds until _disposables is cleared.
            Observable.Interval(TimeSpan.FromSeconds(3))
                .Subscribe(x => { CheckSales(); })
                .AddTo(_disposables);
            // Applies the button state again after the first check, using the sale kind that check
            // picked.
            SalesButtonShow(HasSales.Value);
        }

        /// <summary>
        /// Does nothing before CurrentSale is set; otherwise it runs the same four-kind cast chain
        /// as ChooseNewSale and hands the state back to ParseObjects.
        /// </summary>
        public void SaveAllSales()
        {
            if (CurrentSale == null)
                return;

            GroupDiscountGoodSale discGroupSale;
            if (CastHelper.Cast<GroupDiscountGoodSale>(CurrentSale.ActiveSale, out discGroupSale))
                CurrentSale.ActiveSale = discGroupSale;
            else
            {
                GroupBonusGoodSale bonusGroupSale;
                if (CastHelper.Cast<GroupBonusGoodSale>(CurrentSale.ActiveSale, out bonusGroupSale))
                    CurrentSale.ActiveSale = bonusGroupSale;
                else
                {
                    CategoryBonusSale bonusCatSale;
                    if (CastHelper.Cast<CategoryBonusSale>(CurrentSale.ActiveSale, out bonusCatSale))
                        CurrentSale.ActiveSale = bonusCatSale;
                    else
                    {
                        CategoryDiscountSale discSale;
                        if (CastHelper.Cast<CategoryDiscountSale>(CurrentSale.ActiveSale, out discSale))
                            CurrentSale.ActiveSale = discSale;
                    }
                }
            }

            ParseObjects.instance.CurrentUserSale = CurrentSale;
        }

        private void OnApplicationQuit()
        {
            _disposables.Clear();
        }

        /// <summary>
        /// Stops the periodic check and unsubscribes, so later unloads no longer reach this method.
        /// </summary>
        private void ClearDisposables(Scene currentScene)
        {
            _disposables.Clear();
            SceneManager.sceneUnloaded -= ClearDisposables;
        }
    }
}
