/*
 * Runs a shop detail panel that steps through a list of ShopTemplate entries one at a time.
 * Set(list) or Set(item) chooses the entry, and the next/previous handlers move the index
 * selectItem by one. Each move calls SetItem, which refreshes the sale data and fills the icon,
 * texts and count badge. It then calls UpdateBtn, which enables or disables the navigation, info
 * and buy buttons for that entry. Buying goes through panelShopItem and then calls UpdateBtn
 * again, so the buy button reflects the new gold balance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Survival.Interface.Game.Sales;

namespace Survival.Interface.Game.Shop
{
	public class PanelShopItemSelect : MonoBehaviour
	{
		public PanelShopItemIngredients panelShopItemIngredients;

		public PanelShopItem panelShopItem;

		public Button btnBuy;
		public Button btnNext;
		public Button btnPrev;
		public Button btnInfo;

		public Image imgIcon;
		public Text textName;
		public Text textDesc;
		public Text textCost;
		public Image imgCount;
		public Text textCount;

		/// <summary>
		/// The entry currently shown. UpdateBtn, Buy and ShowInfo all read it, so SetItem must have
		/// run before any of them.
		/// </summary>
		ShopTemplate selectTemplate;
		/// <summary>
		/// Index of selectTemplate within selectItems. UpdateBtn keeps it in range by disabling
		/// prev at 0 and next at Count - 1.
		/// </summary>
		int selectItem;
		List<ShopTemplate> selectItems = new List<ShopTemplate> ();

		public void Set (List<ShopTemplate> list)
		{
			// Resets to the first entry, because an index kept from an earlier list might not fit
			// the new one.
			selectItem = 0;
			selectItems = list;
			// SetItem runs before UpdateBtn because UpdateBtn prices selectTemplate, which SetItem
			// assigns.
			SetItem (selectItems [selectItem]);
			UpdateBtn ();
		}

		public void Set(ShopTemplate item)
		{
			// ничосе говнокод, зато не привязано к номеру итема
			selectItem = selectItems.FindIndex(p => p.name == item.name);

			SetItem(selectItems[selectItem]);
			UpdateBtn();
		}

		public void btnNextClick()
		{
			selectItem++;
			SetItem(selectItems[selectItem]);
			UpdateBtn();
		}

		public void btnPrevClick()
		{
			selectItem--;
			SetItem(selectItems[selectItem]);
			UpdateBtn();
		}

		void UpdateBtn()
		{
			// The info button is enabled only for templates that hold more than one item, since
			// ShowInfo opens their ingredient breakdown.
			btnInfo.interactable = selectItems[selectItem].GetItemsCount() > 1;

			btnPrev.interactable = !(selectItem == 0);
			btnNext.interactable = !(selectItem == selectItems.Count - 1);
			// cost starts at 0 because GetCurrentCostAmount assigns it only when a template is
			// selected. In that case the buy button is disabled anyway.
			int cost = 0, additional;
			// The buy check uses the sale-adjusted cost from SalesChecker, not the template's base
			// cost. For example, a current cost of 150 with 100 gold leaves the button disabled.
			if (selectTemplate != null) SalesChecker.Instance.GetCurrentCostAmount(selectTemplate, out cost, out additional);
			btnBuy.interactable = selectTemplate != null && Balance.golds >= cost;
		}

		public void Buy ()
		{
			panelShopItem.Buy (selectTemplate, "Shop");
			// Refreshes the buttons after the purchase, so the buy button is disabled if the
			// remaining gold no longer covers the price.
			UpdateBtn ();
		}

		void SetItem (ShopTemplate template)
		{
            panelShopItem.panelShop.SalesAddon.UpdateShopItemSale(template);
            // Hides the ingredient panel, which may still show the breakdown of the previous
            // entry.
            panelShopItemIngredients.Hide ();

			selectTemplate = template;
			// The label shows the template's base cost, while UpdateBtn checks gold against the
			// current sale cost.
			textCost.text = selectTemplate.cost.ToString();

			imgIcon.sprite = selectTemplate.GetIcon();
			textName.text = selectTemplate.GetName();
			textDesc.text = selectTemplate.GetItemDescription();
			int itemCountPerPurchase = selectTemplate.GetCount();
			// The quantity badge appears only for multi-item purchases. A count of 5 shows "x5",
			// and a count of 1 hides the badge.
			if (itemCountPerPurchase == 1) imgCount.gameObject.SetActive(false);
			else
			{
				imgCount.gameObject.SetActive(true);
				textCount.text = "x" + itemCountPerPurchase.ToString();
			}
		}

		public void ShowInfo ()
		{
			panelShopItemIngredients.SetTemplate (selectTemplate);
		}
	}
}
