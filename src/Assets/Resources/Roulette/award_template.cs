/*
 * Holds roulette reward tables read from XML and rolls prizes from them. A template lists money
 * and item entries, each with an integer weight. GetAwards draws a number across the summed
 * weights from GetWeight and walks the money entries first, then the items, to pick one prize per
 * spin. Prizes gather in a RouletteAwards, which merges repeats so each item name and each
 * currency appears once with a summed amount. Daily entries are read from XML, but this code only
 * exposes their largest count, through GetDaylyCountMax.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
[XmlType("awards")]
public class RouletteAwardsTemplate
{
	[XmlAttribute("type")]
	public Currency type;

	[XmlAttribute("cost_1")]
	public int cost1;

	[XmlAttribute("cost_10")]
	public int cost10;

	[XmlElement("add_item")]
	public RouletteAwardsItems[] items = new RouletteAwardsItems[0];

	[XmlElement("add_money")]
	public RouletteAwardsMoney[] money = new RouletteAwardsMoney[0];

	[XmlElement("daily")]
	public RouletteAwardsDaily[] daily = new RouletteAwardsDaily[0];

	public RouletteAwardsTemplate()
	{
	}

    /// <summary>
    /// Runs count independent spins into one RouletteAwards. Each roll lies in 1..weight inclusive,
    /// since the int overload of UnityEngine.Random.Range excludes its upper bound. The roll is
    /// reduced by each entry's weight in order, and the first entry that brings it to zero or below
    /// wins. Example with money weights {3} and item weights {2,5}, total 10: a roll of 3 gives
    /// 3-3=0, so the money entry wins; a roll of 4 leaves 1 after money, then 1-2=-1, so the first
    /// item wins.
    /// </summary>
    public RouletteAwards GetAwards(int count)
	{
		RouletteAwards rouletteAward = new RouletteAwards();
		int weight = this.GetWeight();
		for (int i = 0; i < count; i++)
		{
			int roll = UnityEngine.Random.Range(1, weight + 1);
			if (roll > 0 && this.money != null)
			{
				RouletteAwardsMoney[] rouletteAwardsMoneyArray = this.money;
				int moneyIndex = 0;
				while (moneyIndex < rouletteAwardsMoneyArray.Length)
				{
					RouletteAwardsMoney rouletteAwardsMoney = rouletteAwardsMoneyArray[moneyIndex];
					roll = roll - rouletteAwardsMoney.weight;
					if (roll > 0)
					{
						moneyIndex++;
					}
					else
					{
						rouletteAward.AddMoney(rouletteAwardsMoney.currency, rouletteAwardsMoney.amount);
						break;
					}
				}
			}
			// Item entries are reached only when the roll outran every money weight, so money and
			// items share one range with money first.
			if (roll > 0 && this.items != null)
			{
				RouletteAwardsItems[] rouletteAwardsItemsArray = this.items;
				int itemIndex = 0;
				while (itemIndex < rouletteAwardsItemsArray.Length)
				{
					RouletteAwardsItems rouletteAwardsItem = rouletteAwardsItemsArray[itemIndex];
					roll = roll - rouletteAwardsItem.weight;
					if (roll > 0)
					{
						itemIndex++;
					}
					else
					{
						rouletteAward.AddItem(rouletteAwardsItem.name, rouletteAwardsItem.amount);
						break;
					}
				}
			}
		}
		return rouletteAward;
	}

	/// <summary>
	/// Largest count among the daily entries. It is 0 for a null or empty array, and also 0 when
	/// every count is zero or negative, since the search starts from 0.
	/// </summary>
	public int GetDaylyCountMax()
	{
		if (this.daily == null || this.daily.Length == 0)
		{
			return 0;
		}
		int max = 0;
		RouletteAwardsDaily[] rouletteAwardsDailyArray = this.daily;
		for (int i = 0; i < rouletteAwardsDailyArray.Length; i++)
		{
			RouletteAwardsDaily rouletteAwardsDaily = rouletteAwardsDailyArray[i];
			if (rouletteAwardsDaily.count > max)
			{
				max = rouletteAwardsDaily.count;
			}
		}
		return max;
	}

	/// <summary>
	/// Sums item and money weights. GetAwards rolls against this total, so adding or changing one
	/// entry shifts the odds of every other entry.
	/// </summary>
	public int GetWeight()
	{
		int total = 0;
		if (this.items != null)
		{
			RouletteAwardsItems[] rouletteAwardsItemsArray = this.items;
			for (int i = 0; i < rouletteAwardsItemsArray.Length; i++)
			{
				total = total + rouletteAwardsItemsArray[i].weight;
			}
		}
		if (this.money != null)
		{
			RouletteAwardsMoney[] rouletteAwardsMoneyArray = this.money;
			for (int j = 0; j < rouletteAwardsMoneyArray.Length; j++)
			{
				total = total + rouletteAwardsMoneyArray[j].weight;
			}
		}
		return total;
	}
}
[XmlType("roulette_add_item")]
public class RouletteAwardsItems
{
	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("amount")]
	public int amount;

	[XmlAttribute("weight")]
	public int weight;

	[XmlAttribute("special")]
	public bool special;

	public RouletteAwardsItems()
	{
	}
}
[XmlType("roulette_add_money")]
public class RouletteAwardsMoney
{
	[XmlAttribute("currency")]
	public Currency currency;

	[XmlAttribute("amount")]
	public int amount;

	[XmlAttribute("weight")]
	public int weight;

	[XmlAttribute("special")]
	public bool special;

	public RouletteAwardsMoney()
	{
	}
}

[XmlType("daily")]
public class RouletteAwardsDaily
{
	[XmlAttribute("count")]
	public int count;

	[XmlElement("add_item")]
	public ShopTemplateActionsItems[] add_item = new ShopTemplateActionsItems[0];

	[XmlElement("add_money")]
	public ShopTemplateActionsMoney[] add_money = new ShopTemplateActionsMoney[0];

	public RouletteAwardsDaily()
	{
	}
}

public class RouletteAwards
{
	public List<ShopTemplateActionsItems> items;

	public List<ShopTemplateActionsMoney> moneys;

	public RouletteAwards()
	{
		this.items = new List<ShopTemplateActionsItems>();
		this.moneys = new List<ShopTemplateActionsMoney>();
	}

	/// <summary>
	/// Merges by name: adding a name that is already present raises its amount instead of adding a
	/// row. For example, adding egg 1 and then egg 2 leaves one egg entry of 3.
	/// </summary>
	public void AddItem(string name, int amount)
	{
		ShopTemplateActionsItems shopTemplateActionsItem = this.items.Find((ShopTemplateActionsItems match) => {
			return (match.name.CompareTo(name) == 0 ? true : false);
		});
		if (shopTemplateActionsItem == null)
		{
			this.items.Add(new ShopTemplateActionsItems(name, amount, false));
		}
		else
		{
			shopTemplateActionsItem.amount = shopTemplateActionsItem.amount + amount;
		}
	}

	public void AddMoney(Currency currency, int amount)
	{
		ShopTemplateActionsMoney shopTemplateActionsMoney = this.moneys.Find((ShopTemplateActionsMoney match) => {
			return (match.currency != currency ? false : true);
		});
		if (shopTemplateActionsMoney == null)
		{
			this.moneys.Add(new ShopTemplateActionsMoney("sample", currency, amount, false));
		}
		else
		{
			shopTemplateActionsMoney.amount = shopTemplateActionsMoney.amount + amount;
		}
	}

	/// <summary>
	/// Folds another award into this one through AddItem and AddMoney, so duplicates merge the same
	/// way as single adds.
	/// </summary>
	public void AddAward(RouletteAwards award)
	{
		foreach (ShopTemplateActionsItems item in award.items)
		{
			this.AddItem(item.name, item.amount);
		}
		foreach (ShopTemplateActionsMoney shopTemplateActionsMoney in award.moneys)
		{
			this.AddMoney(shopTemplateActionsMoney.currency, shopTemplateActionsMoney.amount);
		}
	}

	public override string ToString()
	{
		string str = string.Empty;
		foreach (ShopTemplateActionsItems item in this.items)
		{
			str = str + item.name + " - " + item.amount + "\n";
		}
		foreach (ShopTemplateActionsMoney shopTemplateActionsMoney in this.moneys)
		{
			str = str + shopTemplateActionsMoney.currency + " " + shopTemplateActionsMoney.amount + "\n";
		}
		return str;
	}
}
