/*
 * Defines reward tables for parachute chests, keyed by ParachuteAwardType, each listing weighted
 * item and money entries. LoadFromTextAsset reads the whole table from a Resources text asset
 * whose root is rewarded_box_templates. NewTestCollections writes a one-entry sample file under
 * the persistent data path.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace Survival.Interface.RewardedChest
{
	[XmlType("add_item")]
	public class ParachuteRewardItem
	{
		[XmlAttribute("name")]
		public string name;

		[XmlAttribute("amount")]
		public int amount;

		[XmlAttribute("weight")]
		public int weight;
	}

	[XmlType("add_money")]
	public class ParachuteRewardMoney
	{
		[XmlAttribute("currency")]
		public Currency currency;

		[XmlAttribute("amount")]
		public int amount;

		[XmlAttribute("weight")]
		public int weight;
	}

	[XmlType("awards")]
	public class ParachuteAwards
	{
		[XmlAttribute("name")]
		public ParachuteAwardType Name;

		[XmlElement("add_item")]
		public List<ParachuteRewardItem> RewardItems;

		[XmlElement("add_money")]
		public List<ParachuteRewardMoney> RewardMoneys;

		public ParachuteAwards()
		{
		}
	}

	[XmlType("rewarded_box_templates")]
	public class RewardChestAward
	{
		/// <summary>
		/// Every awards element in the file adds one ParachuteAwards to this list, in document
		/// order.
		/// </summary>
		[XmlElement("awards")]
		public List<ParachuteAwards> Awards;

		public RewardChestAward()
		{
		}

		/// <summary>
		/// Resources.Load takes a path relative to a Resources folder, without the file extension.
		/// </summary>
		public static RewardChestAward LoadFromTextAsset(string path)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(RewardChestAward), new XmlRootAttribute("rewarded_box_templates"));
			TextAsset textAsset = Resources.Load<TextAsset>(path);
			return xmlSerializer.Deserialize(new StringReader(textAsset.text)) as RewardChestAward;
		}

		private static void NewTestCollections(string path)
		{
			// Sample content: a single Egg award whose only entry grants one egg item at weight 1.
			RewardChestAward rewardChestAward = new RewardChestAward();
			rewardChestAward.Awards = new List<ParachuteAwards>();
			rewardChestAward.Awards.Add(new ParachuteAwards()
			{
				Name = ParachuteAwardType.Egg,
				RewardItems = new List<ParachuteRewardItem>()
					{
						new ParachuteRewardItem()
						{
							amount = 1,
							name = "egg",
							weight = 1
						}
					}
			});
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(RewardChestAward), new XmlRootAttribute("rewarded_box_templates"));
			DirectoryInfo directoryInfo = new DirectoryInfo(string.Concat(Application.persistentDataPath, "sdata"));
			if (!directoryInfo.Exists)
			{
				directoryInfo.Create();
			}
			// The file name is persistentDataPath, the letter s and path joined as given, with no
			// separator added.
			TextWriter streamWriter = new StreamWriter(string.Concat(new object[] { Application.persistentDataPath, "s", path }), false);
			xmlSerializer.Serialize(streamWriter, rewardChestAward);
			streamWriter.Close();
		}
	}
}
