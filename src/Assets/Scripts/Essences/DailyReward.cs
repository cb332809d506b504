/*
 * Loads daily reward entries from an XML text asset through XmlSerializer, each pairing a currency
 * with an amount; PrintArray logs them and GetIcon looks up the sprite for the entry's currency.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlType("daily_rewards")]
public class DailyRewardCollection
{
    [XmlElement("daily_reward")] public DailyRewardTemplate[] Templates;

    public static DailyRewardCollection LoadFromTextAsset(string path)
    {
        var resource = Resources.Load<TextAsset>(path);
        var root = new XmlRootAttribute("daily_rewards");
        // The explicit root means the document element must be daily_rewards, and each
        // daily_reward child becomes one template.
        var serializer = new XmlSerializer(typeof(DailyRewardCollection), root);
        return serializer.Deserialize(new System.IO.StringReader(resource.text))
            as DailyRewardCollection;
    }

    public void PrintArray()
    {
        Debug.Log("DailyRewardCollection Count:" + Templates.Length);
        foreach (DailyRewardTemplate template in Templates)
        {
            Debug.Log(template.ToString());
        }
    }
}

[XmlType("daily_reward")]
public class DailyRewardTemplate
{
    [XmlAttribute("currency")] public Currency currency;
    [XmlAttribute("amount")] public int amount;

    public Sprite GetIcon()
    {
        return MyLoad.GetIcon(currency);
    }
}
