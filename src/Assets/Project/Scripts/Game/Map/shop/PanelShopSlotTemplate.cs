/*
 * Fills one slot of the gold shop, where gold or crystal eggs are bought for real money through
 * MyIAP. SetTemplate sets the icon, name and ribbon for the slot. It also adds a bonus label when
 * the active sale is a CategoryBonusSale covering the slot's currency category. The price comes
 * from the store when the product has been initialized; otherwise a localized "not working" text
 * is shown and the button is disabled. A click forwards the template to PanelShopGold.BuyItem.
 */
using System.Linq;
using UnityEngine;
using System;
using UnityEngine.UI;
using Survival.Interface.Game.Sales;

namespace Survival.Interface.Game.Shop
{
	public class PanelShopSlotTemplate : MonoBehaviour
	{
		public PanelShopGold panelShop;
		public Text textCurrencyAdd;
		public Text textCost;

		public Image imgItem;
		public Image imgCurrency;

		public GameObject BonusRibbon;
		public Text BonusText;

		ShopTemplate template;

		Button thisBtn;
		public GameObject[] bestPurchase;

		private static Action<GameObject> bfx;

		/// <summary>
		/// Returns true with the first bonus entry for cat, but only when the current active sale
		/// casts to CategoryBonusSale. Any other sale type, or no matching category, gives false
		/// with pars set to null.
		/// </summary>
		bool CheckBonus(ShopCategory cat, out CategoryBonusSaleParams pars)
		{
			CategoryBonusSale bonusSale;
			if (CastHelper.Cast(SalesChecker.Instance.CurrentSale.ActiveSale, out bonusSale))
			{
				var matching = bonusSale.CategoriesSale.AsEnumerable().Where(q => q.SaleCategory == cat);
				if (matching.Any())
				{
					pars = matching.ToList()[0];
					return true;
				}
			}
			
			pars = null;
			return false;
		}
		
		public void SetTemplate (ShopTemplate newTemplate)
		{
			template = newTemplate;
			gameObject.SetActive (true);
			// The bonus ribbon is hidden first, so a slot reused for a template without a bonus
			// does not keep the previous one.
			BonusRibbon.SetActive(false);

			imgItem.sprite = template.GetShopIcon();
			textCurrencyAdd.text = template.properties.name;

			// Оочень грязный код, но любое завязывание на энамах было еще хуже
			Array.ForEach(bestPurchase, r => r.SetActive(false));
			// bestPurchase is indexed by the ribbon's enum value minus one, so the array order
			// must follow ShopRibbon after NONE. For example, value 2 activates element 1. NONE
			// leaves every ribbon hidden.
			if (newTemplate.ribbon != ShopRibbon.NONE) bestPurchase[(int)newTemplate.ribbon-1].SetActive(true);
			switch (newTemplate.type)
			{
				case ShopItemType.GOLD:
					imgCurrency.sprite = MyLoad.GetIcon (Currency.GOLD);
					if (CheckBonus(ShopCategory.GOLD, out var pars))
					{
						BonusRibbon.SetActive(true);
						// The label shows only the extra amount, floored. For example, a
						// coefficient of 1.5 on 1000 gold gives (1.5 - 1) * 1000 = "+500".
						BonusText.text = "+" + Mathf.FloorToInt((pars.SaleQuantityCoef - 1) * newTemplate.money[0].amount);
					}

					break;
				
				case ShopItemType.EGG:
					imgCurrency.sprite = MyLoad.GetIcon(Currency.CRYSTAL_EGG);
					// Reuses the pars variable declared by the out var in the GOLD case, since
					// both cases share the switch block's scope.
					if (CheckBonus(ShopCategory.CRYSTAL_EGG, out pars))
					{
						BonusRibbon.SetActive(true);
						BonusText.text = "+" + Mathf.FloorToInt((pars.SaleQuantityCoef - 1) * newTemplate.money[0].amount);
					}
					break;
			}

			// An uninitialized product cannot be bought, so the slot shows "#ShopNotWork" and
			// disables its button instead of a price.
			if (MyIAP.instance.GetProductIsInit (template.name))
			{
				textCost.text = MyIAP.instance.GetLocalizedPriceString (template.name);

				SetBtn (true);
			}
			else
			{
				textCost.text = Localization.GetText ("#ShopNotWork");

				SetBtn (false);
			}
		}

		public void Hide ()
		{
			imgItem.sprite = null;
			gameObject.SetActive (false);
		}

		public void ClickItem ()
		{
			// A slot that was never given a template or a shop does nothing on click.
			if (panelShop != null && template != null)
			{
				panelShop.BuyItem (template);
			}
		}

		public void SetBtn (bool value)
		{
			// Looks up the Button once and caches it. A slot with no Button component leaves the
			// call a no-op.
			if (thisBtn == null)
			{
				thisBtn = GetComponent<Button> ();
			}
			if (thisBtn != null)
			{
				thisBtn.interactable = value;
			}
		}
	}
}
