/*
 * Shows the active sale in the shop interface. UpdateCurrentSale is called on enable, through
 * Init, and after each SalesChecker check. It hides every category toggle, then lights one per
 * category the sale touches, with a bonus or discount sprite and a localized label.
 * UpdateShopItemSale hides the per-item ribbons, then shows either a new price or an extra
 * quantity for one shop item. Both read SalesChecker.Instance.CurrentSale.ActiveSale and branch on
 * its four concrete sale kinds. Init builds the category-to-toggle map that the toggle updates
 * look up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Survival.Interface.Game.Shop;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Sales
{
    public class SalesPanelAddon : MonoBehaviour
    {
        public Sprite BonusSprite;
        public Sprite DiscountSprite;
        [Header("Toggles")] 
        public Image[] GroupSaleImages;
        public Text[] GroupSaleText;
        
        [Space(10)] [Header("New Price")] 
        public GameObject NewPricePlank;
        public Text NewPriceText;
        public GameObject PricePercentCoefRibbon;
        public Text PricePercentCoefText;

        [Space(10)] [Header("New Quantity")] 
        public GameObject NewQuantityRibbon;
        public Text MainItemsCounText;
        public Text AddedItemCountText;
        
        [Space(10)] 
        [Header("Add Coins")]
        public GameObject AddCoinsRibbon;
        public PanelShopGold PanelGold;
        
        /// <summary>
        /// Built in Init. Resources to Buildings drive toggle slots 0 to 4; GOLD and CRYSTAL_EGG
        /// have no toggle and do nothing. Lookups use the indexer, so each category a sale names
        /// needs an entry here.
        /// </summary>
        Dictionary<ShopCategory, Action<Sprite, string>> _categoryToggleActions;

        /// <summary>
        /// Only the images are hidden; the labels keep their last text until a toggle is lit again.
        /// </summary>
        private void SetOffSalesSprites()
        {
            foreach (var image in GroupSaleImages)
            {
                image.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Slots past the end of GroupSaleImages are skipped; GroupSaleText is indexed the same
        /// way, so it needs at least as many entries.
        /// </summary>
        private void SetCategorySaleToggle(int i, Sprite sprite, string key)
        {
            if (i >= GroupSaleImages.Length)
                return;
            
            GroupSaleImages[i].sprite = sprite;
            GroupSaleImages[i].gameObject.SetActive(true);
            GroupSaleText[i].text = Localization.GetText(key);
        }

        /// <summary>
        /// A single-item bundle shows its base amount plus the bonus, for example "x10" and "+5". A
        /// multi-item bundle shows only "x" followed by the bonus value, with the second label
        /// blank.
        /// </summary>
        private void SetNewItemAmount(ShopTemplate shopItem, int addAmount)
        {
            NewQuantityRibbon.SetActive(true);
            
            if (shopItem.items.Length == 1)
            {
                MainItemsCounText.text = "x" + shopItem.items[0].amount;
                AddedItemCountText.text = "+" + addAmount;
            }
            else
            {
                MainItemsCounText.text = "x" + addAmount;
                AddedItemCountText.text = string.Empty;
            }
        }
        
        /// <summary>
        /// Example: coef 0.75 shows "-25%", and a cost of 120 shows 90. G7 rounds to seven
        /// significant digits, so a float result such as 30.000001 from coef 0.7 prints as 30.
        /// </summary>
        private void SetNewItemPrice(ShopTemplate shopItem, CategoryDiscountSaleParams discParams)
        {
            var currentSaleCoef = (1 - discParams.SaleCostCoef) * 100;
            PricePercentCoefText.text = "-" + currentSaleCoef.ToString("G7") + "%";
            PricePercentCoefRibbon.SetActive(true);

            SetNewItemPrice(shopItem, Mathf.FloorToInt(shopItem.cost * discParams.SaleCostCoef));
        }
        
        /// <summary>
        /// Whole-number prices from the discount overload arrive here as floats and print without a
        /// fractional part.
        /// </summary>
        private void SetNewItemPrice(ShopTemplate shopItem, float newPrice)
        {
            NewPricePlank.SetActive(true);
            NewPriceText.text = newPrice.ToString();
        }
        
        /// <summary>
        /// Resets all three per-item elements so a sale shown for a previously viewed item does not
        /// carry over.
        /// </summary>
        private void SetOffItemSaleElements()
        {
            NewPricePlank.SetActive(false);
            PricePercentCoefRibbon.SetActive(false);
            NewQuantityRibbon.SetActive(false);
        }

        /// <summary>
        /// Bonus params are tested first; params of neither kind light no toggle.
        /// </summary>
        private void UpdateCategoryToggles(CategorySaleParams category)
        {
            CategoryBonusSaleParams bonusParams;
            CategoryDiscountSaleParams discParams;
            
            if (CastHelper.Cast(category, out bonusParams))
                _categoryToggleActions[bonusParams.SaleCategory].Invoke(BonusSprite, "#Bonus");
            else if (CastHelper.Cast(category, out discParams))
                _categoryToggleActions[discParams.SaleCategory].Invoke(DiscountSprite, "#Discount");
        }

        private void UpdateCategorySale(IEnumerable<CategorySaleParams> categories)
        {
            foreach (var category in categories)
            {
                UpdateCategoryToggles(category);
            }
        }

        /// <summary>
        /// Finds the sale entry for the item's own category and leaves everything hidden when there
        /// is none. Any sale that is not a category bonus sale is treated as a category discount
        /// sale.
        /// </summary>
        private void UpdateCategoryCurrentItemShopInterface(ShopTemplate shopItem, Sale catSale)
        {
            CategoryBonusSale bonusCatSale;
            CategoryDiscountSale discSale;
            CategorySaleParams catSaleParams;
            
            if (CastHelper.Cast(catSale, out bonusCatSale))
                catSaleParams = bonusCatSale.CategoriesSale.ToList()
                    .Find(x => x.SaleCategory == shopItem.Category);
            else
            {
                CastHelper.Cast(catSale, out discSale);
                catSaleParams = discSale.CategoriesSale.ToList()
                    .Find(x => x.SaleCategory == shopItem.Category);
            }

            if (catSaleParams == null)
                return;

            CategoryDiscountSaleParams discParams;
            CategoryBonusSaleParams bonusParams;
            
            if (CastHelper.Cast(catSaleParams, out bonusParams))
            {
                int newAmount;
                
                // Extra quantity is at least one. Example: amount 10 and coef 1.05 give 10.5, a
                // gain under 1, so the total is raised to 11 and 1 extra is shown. Coef 1.5 gives
                // 15, so 5 extra.
                if (shopItem.items.Length == 1)
                {
                    var newAmountFloat = shopItem.items[0].amount * bonusParams.SaleQuantityCoef;

                    if (newAmountFloat - shopItem.items[0].amount < 1)
                        newAmountFloat = shopItem.items[0].amount + 1;

                    newAmount = Mathf.FloorToInt(newAmountFloat) - shopItem.items[0].amount;
                }
                else
                    newAmount = (int) bonusParams.SaleQuantityCoef;
                
                SetNewItemAmount(shopItem, newAmount);
            }
            else if (CastHelper.Cast(catSaleParams, out discParams))
            {
                SetNewItemPrice(shopItem, discParams);
            }
        }

        /// <summary>
        /// Group sales match goods by shop name. A bonus entry shows its fixed added amount; a
        /// discount entry shows its fixed new cost, with no percentage ribbon.
        /// </summary>
        private void UpdateGroupCurrentItemShopInterface(ShopTemplate shopItem, Sale groupGoodSale)
        {
            GroupBonusGoodSale bonusGroupSale;
            GroupDiscountGoodSale discGroupSale;
            SoleGoodSale soleSaleElement;
            
            if (CastHelper.Cast(groupGoodSale, out discGroupSale))
                soleSaleElement = discGroupSale.SaleGoods.ToList().Find(x => x.ShopName == shopItem.name);
            else
            {
                CastHelper.Cast(groupGoodSale, out bonusGroupSale);
                soleSaleElement = bonusGroupSale.SaleGoods.ToList().Find(x => x.ShopName == shopItem.name);
            }

            if (soleSaleElement == null)
                return;

            SoleBonusGoodSale soleBonusElement;
            
            if (CastHelper.Cast(soleSaleElement, out soleBonusElement))
                SetNewItemAmount(shopItem, soleBonusElement.AddItemsAmount);
            else
            {
                SoleDiscountGoodSale soleDiscountElement;
                
                if (CastHelper.Cast(soleSaleElement, out soleDiscountElement))
                    SetNewItemPrice(shopItem, soleDiscountElement.ShopNewCost);
            }
        }
        
        /// <summary>
        /// Lights a toggle for each distinct category among the sale's goods, resolved through
        /// their shop templates. Example: goods in Weapons, Weapons and Clothes light slots 2 and
        /// 3. Any sale that is not a group discount sale is treated as a group bonus sale.
        /// </summary>
        private void UpdateGroupSale(Sale groupGoodSale)
        {
            GroupBonusGoodSale bonusGroupSale;
            GroupDiscountGoodSale discGroupSale;
            IEnumerable<ShopCategory> categories;
            CategorySaleParams fakeCatSaleParams;
            
            if (CastHelper.Cast(groupGoodSale, out discGroupSale))
            {
                // The LINQ query is deferred, so no template lookup runs unless the goods list is
                // non-empty and the loop below enumerates it.
                categories = discGroupSale.SaleGoods.AsEnumerable()
                    .Select(q => ParseObjects.instance.shop.GetTemplate(q.ShopName).Category)
                    .Distinct();
                
                if (discGroupSale.SaleGoods.Any() == false)
                    return;

                // One params object is reused for every category; only its kind matters, because
                // that picks the discount or bonus sprite.
                fakeCatSaleParams = new CategoryDiscountSaleParams();
            }
            else
            {
                CastHelper.Cast(groupGoodSale, out bonusGroupSale);
                
                categories = bonusGroupSale.SaleGoods.AsEnumerable()
                        .Select(q => ParseObjects.instance.shop.GetTemplate(q.ShopName).Category)
                        .Distinct();
                
                if (bonusGroupSale.SaleGoods.Any() == false)
                    return;
                
                fakeCatSaleParams = new CategoryBonusSaleParams();
            }

            foreach (var catSale in categories)
            {
                // Mutating the shared object is fine because UpdateCategoryToggles reads it
                // immediately and keeps no reference.
                fakeCatSaleParams.SaleCategory = catSale;
                UpdateCategoryToggles(fakeCatSaleParams);
            }
        }

        /// <summary>
        /// Resets first, so with no active sale, or an item the sale does not cover, every ribbon
        /// stays hidden.
        /// </summary>
        public void UpdateShopItemSale(ShopTemplate shopItem)
        {
            SetOffItemSaleElements();
            
            if (SalesChecker.Instance.CurrentSale.ActiveSale == null)
                return;
            
            GroupDiscountGoodSale discGroupSale;
            if (CastHelper.Cast(SalesChecker.Instance.CurrentSale.ActiveSale, out discGroupSale))
            {
                UpdateGroupCurrentItemShopInterface(shopItem, discGroupSale);
            }
            else
            {
                GroupBonusGoodSale bonusGroupSale;
                if (CastHelper.Cast(SalesChecker.Instance.CurrentSale.ActiveSale, out bonusGroupSale))
                {
                    UpdateGroupCurrentItemShopInterface(shopItem, bonusGroupSale);
                }
                else
                {
                    CategoryBonusSale bonusCatSale;
                    if (CastHelper.Cast(SalesChecker.Instance.CurrentSale.ActiveSale, out bonusCatSale))
                    {
                        UpdateCategoryCurrentItemShopInterface(shopItem, bonusCatSale);
                    }
                    else
                    {
                        CategoryDiscountSale discSale;
                        if (CastHelper.Cast(SalesChecker.Instance.CurrentSale.ActiveSale, out discSale))
                        {
                            UpdateCategoryCurrentItemShopInterface(shopItem, discSale);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// This null check is what fills CurrentSale during SalesChecker.Init, because this method
        /// runs before that Init assigns it.
        /// </summary>
        public void UpdateCurrentSale()
        {
            if (SalesChecker.Instance.CurrentSale == null)
                SalesChecker.Instance.CurrentSale = ParseObjects.instance.CurrentUserSale;
            
            // All toggles start hidden; with no active sale, or a sale of an unmatched kind, they
            // stay that way.
            SetOffSalesSprites();
            
            GroupDiscountGoodSale discGroupSale;
            if (CastHelper.Cast(SalesChecker.Instance.CurrentSale.ActiveSale, out discGroupSale))
            {
                UpdateGroupSale(discGroupSale);
            }
            else
            {
                GroupBonusGoodSale bonusGroupSale;
                if (CastHelper.Cast(SalesChecker.Instance.CurrentSale.ActiveSale, out bonusGroupSale))
                {
                    UpdateGroupSale(bonusGroupSale);
                }
                else
                {
                    CategoryBonusSale bonusCatSale;
                    if (CastHelper.Cast(SalesChecker.Instance.CurrentSale.ActiveSale, out bonusCatSale))
                    {
                        UpdateCategorySale(bonusCatSale.CategoriesSale);
                    }
                    else
                    {
                        CategoryDiscountSale discSale;
                        if (CastHelper.Cast(SalesChecker.Instance.CurrentSale.ActiveSale, out discSale))
                        {
                            UpdateCategorySale(discSale.CategoriesSale);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the toggle map, then refreshes right away through OnEnable so the toggles match
        /// the current sale.
        /// </summary>
        public void Init()
        {
            _categoryToggleActions = new Dictionary<ShopCategory, Action<Sprite, string>>()
            {
                {ShopCategory.Resources, (sprite, key) => SetCategorySaleToggle(0, sprite, key)},
                {ShopCategory.Instruments, (sprite, key) => SetCategorySaleToggle(1, sprite, key)},
                {ShopCategory.Weapons, (sprite, key) => SetCategorySaleToggle(2, sprite, key)},
                {ShopCategory.Clothes, (sprite, key) => SetCategorySaleToggle(3, sprite, key)},
                {ShopCategory.Buildings, (sprite, key) => SetCategorySaleToggle(4, sprite, key)},
                {ShopCategory.GOLD, (sprite, key) => { }},
                {ShopCategory.CRYSTAL_EGG, (sprite, key) => { }},
            };
            OnEnable();
        }

        private void OnEnable()
        {
            UpdateCurrentSale();
        }

        /// <summary>
        /// Sets MApplication.fullMenu to false and asks Unity to release assets no longer
        /// referenced.
        /// </summary>
        private void OnDisable()
        {
            MApplication.fullMenu = false;
            Resources.UnloadUnusedAssets();
        }

        // Update is called once per frame
        private void Update()
        {
        }
    }
}
