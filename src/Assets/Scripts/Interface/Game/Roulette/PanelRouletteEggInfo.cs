/*
 * Shows a grid of icons, either for what an egg can contain or for a given reward, drawing rows
 * from a pool that grows on demand. The award-table overload merges entries that share a currency
 * or item name, and marks a merged entry special if any of its sources was special. It then lays
 * out special moneys, special items, plain moneys and plain items, in that order. The reward
 * overload keeps the first entry for each currency or name and marks none as special. Both
 * overloads hide the pooled rows past the ones they filled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Interface.Game.Roulette
{
	public class PanelRouletteEggInfo : MonoBehaviour
	{
		public RectTransform panelContentRectTransform;
		public RectTransform panelTemplateRectTransform;

		private List<PanelRouletteEggInfoTemplate> childObject = new List<PanelRouletteEggInfoTemplate>();

		public void Show(RouletteAwardsTemplate awards)
		{
			gameObject.SetActive(true);

			Dictionary<Currency, RouletteAwardsMoney> moneys = new Dictionary<Currency, RouletteAwardsMoney>();
			int moneysCount = (awards.money != null) ? awards.money.Length : 0;
			for (int i = 0; i < moneysCount; i++)
			{
				if (!moneys.ContainsKey(awards.money[i].currency))
				{
					// A new entry copies only the currency and the special flag, not any amount.
					moneys.Add(awards.money[i].currency, new RouletteAwardsMoney { currency = awards.money[i].currency, special = awards.money[i].special });
				}
				else
				{
					// Duplicates OR their flag into the entry, so gold entries marked false and
					// true merge into one special gold entry.
					moneys[awards.money[i].currency].special |= awards.money[i].special;
				}
			}

			Dictionary<string, RouletteAwardsItems> items = new Dictionary<string, RouletteAwardsItems>();
			int itemsCount = (awards.items != null) ? awards.items.Length : 0;
			for (int i = 0; i < itemsCount; i++)
			{
				if (!items.ContainsKey(awards.items[i].name))
				{
					items.Add(awards.items[i].name, new RouletteAwardsItems { name = awards.items[i].name, special = awards.items[i].special });
				}
				else
				{
					items[awards.items[i].name].special |= awards.items[i].special;
				}
			}

			// The counters are reset and reused as the running row index, so each next row goes at
			// itemsCount + moneysCount.
			moneysCount = 0;
			itemsCount = 0;

			// The four passes split each dictionary by the special flag, which puts every special
			// row ahead of every plain one.
			foreach (var currency in moneys.Keys)
			{
				if (!moneys[currency].special)
					continue;
				PanelRouletteEggInfoTemplate itemInfo = GetChild(itemsCount + moneysCount);
				itemInfo.Set(moneys[currency]);
				moneysCount++;
			}

			foreach (var item in items.Keys)
			{
				if (!items[item].special)
					continue;
				PanelRouletteEggInfoTemplate itemInfo = GetChild(itemsCount + moneysCount);
				itemInfo.Set(items[item]);
				itemsCount++;
			}

			foreach (var currency in moneys.Keys)
			{
				if (moneys[currency].special)
					continue;
				PanelRouletteEggInfoTemplate itemInfo = GetChild(itemsCount + moneysCount);
				itemInfo.Set(moneys[currency]);
				moneysCount++;
			}

			foreach (var item in items.Keys)
			{
				if (items[item].special)
					continue;
				PanelRouletteEggInfoTemplate itemInfo = GetChild(itemsCount + moneysCount);
				itemInfo.Set(items[item]);
				itemsCount++;
			}

			for (int i = moneysCount + itemsCount; i < childObject.Count; i++)
			{
				PanelRouletteEggInfoTemplate itemInfo = GetChild(i);
				itemInfo.Hide();
			}
		}

		public void Show(ShopTemplateActionsMoney[] moneyReward, ShopTemplateActionsItems[] itemsReward)
		{
			gameObject.SetActive(true);

			Dictionary<Currency, ShopTemplateActionsMoney> moneys = new Dictionary<Currency, ShopTemplateActionsMoney>();
			int moneysCount = (moneyReward != null) ? moneyReward.Length : 0;
			for (int i = 0; i < moneysCount; i++)
			{
				if (!moneys.ContainsKey(moneyReward[i].currency))
				{
					// Later entries with the same currency are dropped, so only the first is
					// shown.
					moneys.Add(moneyReward[i].currency, moneyReward[i]);
				}
			}

			Dictionary<string, ShopTemplateActionsItems> itemsDict = new Dictionary<string, ShopTemplateActionsItems>();
			int itemsCount = (itemsReward != null) ? itemsReward.Length : 0;
			for (int i = 0; i < itemsCount; i++)
			{
				if (!itemsDict.ContainsKey(itemsReward[i].name))
				{
					itemsDict.Add(itemsReward[i].name, itemsReward[i]);
				}
			}

			moneysCount = 0;
			itemsCount = 0;

			foreach (var currency in moneys.Keys)
			{
				PanelRouletteEggInfoTemplate itemInfo = GetChild(itemsCount + moneysCount);
				itemInfo.Set(moneys[currency]);
				moneysCount++;
			}

			foreach (var item in itemsDict.Keys)
			{
				PanelRouletteEggInfoTemplate itemInfo = GetChild(itemsCount + moneysCount);
				itemInfo.Set(itemsDict[item]);
				itemsCount++;
			}

			for (int i = moneysCount + itemsCount; i < childObject.Count; i++)
			{
				PanelRouletteEggInfoTemplate itemInfo = GetChild(i);
				itemInfo.Hide();
			}
		}

		public void Hide()
		{
			for (int i = 0; i < childObject.Count; i++)
			{
				PanelRouletteEggInfoTemplate itemInfo = GetChild(i);
				itemInfo.Hide();
			}

			gameObject.SetActive(false);
			// Row icons are cleared first, so these rows no longer hold their sprites when unused
			// assets are unloaded.
			Resources.UnloadUnusedAssets();
		}

		private PanelRouletteEggInfoTemplate GetChild(int i)
		{
			// Clones the template until index i exists; each clone is parented to the content area
			// at unit scale and named after its index.
			while (i >= childObject.Count)
			{
				GameObject clone = Instantiate(panelTemplateRectTransform.gameObject);
				RectTransform rt = clone.GetComponent<RectTransform>();
				clone.SetActive(true);
				clone.name = "Item_" + i;
				rt.SetParent(panelContentRectTransform);
				clone.transform.localScale = Vector3.one;
				PanelRouletteEggInfoTemplate itemInfo = clone.GetComponent<PanelRouletteEggInfoTemplate>();
				childObject.Add(itemInfo);
			}

			return childObject[i];
		}
	}
}
