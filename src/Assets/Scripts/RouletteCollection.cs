/*
 * Loads the roulette table from a Resources text asset and finds the template for a given currency
 * type.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[XmlType("roulette_templates")]
public class RouletteCollection
{
	[XmlElement("awards")]
	public RouletteAwardsTemplate[] Awards;

	public RouletteCollection()
	{
	}

    public static RouletteCollection LoadFromTextAsset(string path)
	{
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(RouletteCollection), new XmlRootAttribute("roulette_templates"));
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		return xmlSerializer.Deserialize(new StringReader(textAsset.text)) as RouletteCollection;
	}

	/// <summary>
	/// Returns the first template whose type equals the argument, or null when none does. A later
	/// template of the same type is never returned.
	/// </summary>
	public RouletteAwardsTemplate GetAwardType(Currency type)
	{
		return Array.Find<RouletteAwardsTemplate>(this.Awards, (RouletteAwardsTemplate match) => {
			return (match.type != type ? false : true);
		});
	}

	/// <summary>
	/// Debug text with one line per template: its type, then the lengths of its items, money and
	/// daily arrays, each skipped when null.
	/// </summary>
	public override string ToString()
	{
		string str = string.Empty;
		RouletteAwardsTemplate[] awards = this.Awards;
		for (int i = 0; i < awards.Length; i++)
		{
			RouletteAwardsTemplate rouletteAwardsTemplate = awards[i];
			str = string.Concat(str, rouletteAwardsTemplate.type, " ");
			if (rouletteAwardsTemplate.items != null)
			{
				str = string.Concat(str, rouletteAwardsTemplate.items.Length, " ");
			}
			if (rouletteAwardsTemplate.money != null)
			{
				str = string.Concat(str, rouletteAwardsTemplate.money.Length, " ");
			}
			if (rouletteAwardsTemplate.daily != null)
			{
				str = string.Concat(str, rouletteAwardsTemplate.daily.Length, " ");
			}
			str = string.Concat(str, "\n");
		}
		return str;
	}
}
