/*
 * Describes resource templates read from XML and the rewards they give. ResourcesTemplate carries
 * an id, a name, a WeaponType, a ResourcesTypeHP, a count range, and despawn and respawn settings.
 * It also holds fixed item and money rewards and any number of list groups.
 * ResourcesTemplate.GetReward grants all the fixed rewards together, while each
 * ResourcesAddItemList is a weighted table that grants one entry per GetReward call. Both feed
 * RouletteAwards, so repeated names or currencies merge into one summed entry.
 */
using System;
using System.Xml.Serialization;
[XmlType("resource_template")]
public class ResourcesTemplate
{
	[XmlAttribute("resource_id")]
	public int resource_id;

	[XmlAttribute("name")]
	public string name;

	/// <summary>
	/// These initializers hold whenever the XML omits the attribute, because the serializer leaves
	/// fields unset for missing attributes. The defaults are WeaponType.Hand, ResourcesTypeHP.hp,
	/// counts of 1 and despawn on.
	/// </summary>
	[XmlAttribute("type")]
	public WeaponType type = WeaponType.Hand;

	[XmlAttribute("type_hp")]
	public ResourcesTypeHP type_hp = ResourcesTypeHP.hp;

	[XmlAttribute("base")]
	public float baseValue;

	[XmlAttribute("count_min")]
	public int count_min = 1;

	[XmlAttribute("count_max")]
	public int count_max = 1;

	[XmlAttribute("despawn")]
	public bool despawn = true;

	[XmlAttribute("respawn")]
	public int respawn;

	[XmlElement("list")]
	public ResourcesAddItemList[] list = new ResourcesAddItemList[0];

	[XmlElement("add_item")]
	public ResourcesActionAddItem[] items = new ResourcesActionAddItem[0];

	[XmlElement("add_money")]
	public ResourcesActionAddMoney[] moneys = new ResourcesActionAddMoney[0];

	public ResourcesTemplate()
	{
	}

	/// <summary>
	/// Debug text listing each field as a name and value pair, then every list group, then the
	/// direct items and moneys, each group on its own lines.
	/// </summary>
	public override string ToString()
	{
		string str = string.Empty;
		str = string.Concat(new object[] { str, " resource_id ", this.resource_id });
		str = string.Concat(new object[] { str, " name ", this.name });
		str = string.Concat(new object[] { str, " type ", this.type });
		str = string.Concat(new object[] { str, " type_hp ", this.type_hp });
		str = string.Concat(new object[] { str, " baseValue ", this.baseValue });
		str = string.Concat(new object[] { str, " count_min ", this.count_min });
		str = string.Concat(new object[] { str, " count_max ", this.count_max });
		str = string.Concat(new object[] { str, " despawn ", this.despawn });
		str = string.Concat(new object[] { str, " respawn ", this.respawn });
		if (this.list != null)
		{
			ResourcesAddItemList[] resourcesAddItemListArray = this.list;
			for (int i = 0; i < resourcesAddItemListArray.Length; i++)
			{
				ResourcesAddItemList resourcesAddItemList = resourcesAddItemListArray[i];
				str = string.Concat(str, "\n List: \n", resourcesAddItemList.ToString());
			}
		}
		if (this.items != null)
		{
			str = string.Concat(str, "\n items: \n");
			ResourcesActionAddItem[] resourcesActionAddItemArray = this.items;
			for (int j = 0; j < resourcesActionAddItemArray.Length; j++)
			{
				ResourcesActionAddItem resourcesActionAddItem = resourcesActionAddItemArray[j];
				str = string.Concat(str, resourcesActionAddItem.ToString());
			}
		}
		if (this.moneys != null)
		{
			str = string.Concat(str, "\n moneys: \n");
			ResourcesActionAddMoney[] resourcesActionAddMoneyArray = this.moneys;
			for (int k = 0; k < resourcesActionAddMoneyArray.Length; k++)
			{
				ResourcesActionAddMoney resourcesActionAddMoney = resourcesActionAddMoneyArray[k];
				str = string.Concat(str, resourcesActionAddMoney.ToString());
			}
		}
		return str;
	}

	/// <summary>
	/// True if the name appears in any list group or among the direct items; direct moneys are not
	/// searched. Matching uses string.CompareTo, so it is culture-aware rather than ordinal.
	/// </summary>
	public bool FindItem(string item_name)
	{
		if (this.list != null)
		{
			ResourcesAddItemList[] resourcesAddItemListArray = this.list;
			for (int i = 0; i < resourcesAddItemListArray.Length; i++)
			{
				if (resourcesAddItemListArray[i].FindItem(item_name))
				{
					return true;
				}
			}
		}
		if (this.items != null)
		{
			ResourcesActionAddItem[] resourcesActionAddItemArray = this.items;
			for (int j = 0; j < resourcesActionAddItemArray.Length; j++)
			{
				ResourcesActionAddItem resourcesActionAddItem = resourcesActionAddItemArray[j];
				if (resourcesActionAddItem.item_name.CompareTo(item_name) == 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Grants every direct money and item entry in full and ignores weights; the list groups take
	/// no part here. Two entries with the same item name merge, so wood 2 and wood 3 become wood 5.
	/// </summary>
	public RouletteAwards GetReward()
	{
		RouletteAwards rouletteAward = new RouletteAwards();
		if (this.moneys != null)
		{
			ResourcesActionAddMoney[] resourcesActionAddMoneyArray = this.moneys;
			for (int i = 0; i < resourcesActionAddMoneyArray.Length; i++)
			{
				ResourcesActionAddMoney resourcesActionAddMoney = resourcesActionAddMoneyArray[i];
				rouletteAward.AddMoney(resourcesActionAddMoney.currency, resourcesActionAddMoney.amount);
			}
		}
		if (this.items != null)
		{
			ResourcesActionAddItem[] resourcesActionAddItemArray = this.items;
			for (int j = 0; j < resourcesActionAddItemArray.Length; j++)
			{
				ResourcesActionAddItem resourcesActionAddItem = resourcesActionAddItemArray[j];
				rouletteAward.AddItem(resourcesActionAddItem.item_name, resourcesActionAddItem.amount);
			}
		}
		return rouletteAward;
	}
}

/// <summary>
/// A weighted group. Its arrays have no initializer and can be null, so every method checks for
/// that.
/// </summary>
[XmlType("list")]
public class ResourcesAddItemList
{
	[XmlElement("add_item")]
	public ResourcesActionAddItem[] items;

	[XmlElement("add_money")]
	public ResourcesActionAddMoney[] moneys;

	public ResourcesAddItemList()
	{
	}

	public override string ToString()
	{
		string str = string.Empty;
		if (this.items != null)
		{
			ResourcesActionAddItem[] resourcesActionAddItemArray = this.items;
			for (int i = 0; i < resourcesActionAddItemArray.Length; i++)
			{
				ResourcesActionAddItem resourcesActionAddItem = resourcesActionAddItemArray[i];
				str = string.Concat(str, resourcesActionAddItem.ToString());
			}
		}
		if (this.moneys != null)
		{
			ResourcesActionAddMoney[] resourcesActionAddMoneyArray = this.moneys;
			for (int j = 0; j < resourcesActionAddMoneyArray.Length; j++)
			{
				ResourcesActionAddMoney resourcesActionAddMoney = resourcesActionAddMoneyArray[j];
				str = string.Concat(str, resourcesActionAddMoney.ToString());
			}
		}
		return str;
	}

	/// <summary>
	/// Compares item names only; a null items array gives false.
	/// </summary>
	public bool FindItem(string item_name)
	{
		if (this.items == null)
		{
			return false;
		}
		ResourcesActionAddItem[] resourcesActionAddItemArray = this.items;
		for (int i = 0; i < resourcesActionAddItemArray.Length; i++)
		{
			ResourcesActionAddItem resourcesActionAddItem = resourcesActionAddItemArray[i];
			if (resourcesActionAddItem.item_name.CompareTo(item_name) == 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Makes one weighted pick from the group, money entries first, then items, with the roll in
	/// 1..total weight. Example with money weights {2} and item weights {1,3}, total 6: a roll of 2
	/// reaches 0 at the money entry; a roll of 5 goes to 3, then 2, then -1 at the second item. The
	/// result holds at most one entry.
	/// </summary>
	public RouletteAwards GetReward()
	{
		int weight = this.GetWeight();
		int roll = UnityEngine.Random.Range(1, weight + 1);
		RouletteAwards rouletteAward = new RouletteAwards();
		if (roll > 0 && this.moneys != null)
		{
			ResourcesActionAddMoney[] resourcesActionAddMoneyArray = this.moneys;
			for (int i = 0; i < resourcesActionAddMoneyArray.Length; i++)
			{
				ResourcesActionAddMoney resourcesActionAddMoney = resourcesActionAddMoneyArray[i];
				roll -= resourcesActionAddMoney.weight;
				if (roll <= 0)
				{
					rouletteAward.AddMoney(resourcesActionAddMoney.currency, resourcesActionAddMoney.amount);
					break;
				}
			}
		}
		// Items are reached only while the roll is still positive after every money weight.
		if (roll > 0 && this.items != null)
		{
			ResourcesActionAddItem[] resourcesActionAddItemArray = this.items;
			for (int j = 0; j < resourcesActionAddItemArray.Length; j++)
			{
				ResourcesActionAddItem resourcesActionAddItem = resourcesActionAddItemArray[j];
				roll -= resourcesActionAddItem.weight;
				if (roll <= 0)
				{
					rouletteAward.AddItem(resourcesActionAddItem.item_name, resourcesActionAddItem.amount);
					break;
				}
			}
		}
		return rouletteAward;
	}

	/// <summary>
	/// Sums item and money weights for GetReward's roll. An entry with weight 0 is never picked,
	/// because the roll is still above zero when it is reached and subtracting 0 leaves it there.
	/// </summary>
	private int GetWeight()
	{
		int total = 0;
		if (this.items != null)
		{
			ResourcesActionAddItem[] resourcesActionAddItemArray = this.items;
			for (int i = 0; i < resourcesActionAddItemArray.Length; i++)
			{
				total += resourcesActionAddItemArray[i].weight;
			}
		}
		if (this.moneys != null)
		{
			ResourcesActionAddMoney[] resourcesActionAddMoneyArray = this.moneys;
			for (int j = 0; j < resourcesActionAddMoneyArray.Length; j++)
			{
				total += resourcesActionAddMoneyArray[j].weight;
			}
		}
		return total;
	}
}

[XmlType("add_item")]
public class ResourcesActionAddItem
{
	[XmlAttribute("item_name")]
	public string item_name;

	/// <summary>
	/// Stays -1 when the amount attribute is missing, and both GetReward methods pass that -1
	/// unchanged to RouletteAwards.AddItem.
	/// </summary>
	[XmlAttribute("amount")]
	public int amount = -1;

	[XmlAttribute("weight")]
	public int weight;

	public ResourcesActionAddItem()
	{
	}

	/// <summary>
	/// Debug text for one entry: name, amount and weight.
	/// </summary>
	public override string ToString()
	{
		string str = string.Empty;
		str = string.Concat(new object[] { str, " item_name ", this.item_name });
		str = string.Concat(new object[] { str, " amount ", this.amount });
		str = string.Concat(new object[] { str, " weight ", this.weight });
		return str;
	}
}

[XmlType("add_money")]
public class ResourcesActionAddMoney
{
	[XmlAttribute("currency")]
	public Currency currency;

	[XmlAttribute("amount")]
	public int amount;

	[XmlAttribute("weight")]
	public int weight;

	public ResourcesActionAddMoney()
	{
	}

	public override string ToString()
	{
		string str = string.Empty;
		str = string.Concat(new object[] { str, " currency ", this.currency });
		str = string.Concat(new object[] { str, " amount ", this.amount });
		str = string.Concat(new object[] { str, " weight ", this.weight });
		return str;
	}
}
