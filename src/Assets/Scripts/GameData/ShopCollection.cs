/*
 * Holds the shop catalog parsed from a Resources XML file with root shop_templates and one
 * shop_template element per offer, and answers lookups over it. Type-based queries drop offers
 * flagged isIgnore unless BuildSettings.isDebug is set, while the currency and name lookups search
 * the full array. Item lookups scan ITEM offers in file order and return the first match.
 */
using System.Xml.Serialization;

using System;
using System.IO;

using System.Collections.Generic;

[XmlType("shop_templates")]
public class ShopCollection
{
    [XmlElement("shop_template")]
    public ShopTemplate[] Templates;

    public static ShopCollection LoadFromTextAsset(string path)
    {
        UnityEngine.TextAsset ta = UnityEngine.Resources.Load<UnityEngine.TextAsset>(path);

        XmlSerializer serializer = new XmlSerializer(typeof(ShopCollection), new XmlRootAttribute("shop_templates"));
        return serializer.Deserialize(new StringReader(ta.text)) as ShopCollection;
    }

    /// <summary>
    /// Keeps catalog order and returns an empty list when nothing matches.
    /// </summary>
    public List<ShopTemplate> GetTemplatesType(ShopItemType type)
    {
        List<ShopTemplate> templates = new List<ShopTemplate>();
        foreach (ShopTemplate template in this.Templates)
        {
            if (template.type == type)
            {
                if (BuildSettings.isDebug || !template.isIgnore)
                {
                    templates.Add(template);
                }
            }
        }
        return templates;
    }

    public List<ShopTemplate> GetTemplatesType(ShopItemType type, ShopCategory category)
    {
        List<ShopTemplate> templates = GetTemplatesType(type);
        
        return templates.FindAll(x => { return x.Category.CompareTo(category) == 0; });
    }

    /// <summary>
    /// Unlike the type queries, this includes isIgnore offers.
    /// </summary>
    public ShopTemplate[] GetTemplatesFrom(Currency currency)
    {
        return System.Array.FindAll<ShopTemplate>(this.Templates, (ShopTemplate match) => { return match.currency == currency; });
    }

    /// <summary>
    /// Matches the name exactly and returns the first such offer, or null.
    /// </summary>
    public ShopTemplate GetTemplate(string name)
    {
        return System.Array.Find<ShopTemplate>(this.Templates, (ShopTemplate item) => { return item.name == name; });
    }

    /// <summary>
    /// Returns the first ITEM offer with an add_item entry of that name, whatever its amount, or
    /// null.
    /// </summary>
    public ShopTemplate GetTemplateWithItem(string item_name)
    {
        List<ShopTemplate> buyableTemplates = GetTemplatesType(ShopItemType.ITEM);
        int shopCount = buyableTemplates.Count;

        for (int i = 0; i < shopCount; i++)
        {
            int itemCount = buyableTemplates[i].items.Length;

            for (int j = 0; j < itemCount; j++)
            {
                if (buyableTemplates[i].items[j].name.CompareTo(item_name) == 0)
                {
                    return buyableTemplates[i];
                }
            }

        }


        return null;
    }

    /// <summary>
    /// Example: if offer A adds 5 wood and offer B adds 20, a minCount of 10 skips A and returns B;
    /// an amount equal to minCount also matches.
    /// </summary>
    public ShopTemplate GetTemplateWithItemCount(string item_name, int minCount)
    {
        List<ShopTemplate> buyableTemplates = GetTemplatesType(ShopItemType.ITEM);
        int shopCount = buyableTemplates.Count;

        for (int i = 0; i < shopCount; i++)
        {
            int itemCount = buyableTemplates[i].items.Length;

            for (int j = 0; j < itemCount; j++)
            {
                if (buyableTemplates[i].items[j].name.CompareTo(item_name) == 0 && buyableTemplates[i].items[j].amount >= minCount)
                {
                    return buyableTemplates[i];
                }
            }

        }


        return null;
    }

    public bool HasItem(string item_name)
    {
        return GetTemplateWithItem(item_name) != null;
    }

    /// <summary>
    /// Logs the count, then one line per offer with its name, type, cost and icon.
    /// </summary>
    public void PrintArray()
    {
        UnityEngine.Debug.Log("ShopCollection Count:" + this.Templates.Length);
        foreach (ShopTemplate template in this.Templates)
        {
            string s = string.Empty;
            s += " name " + template.name;
            s += " type " + template.type;
            s += " cost " + template.cost;
            s += " icon " + template.properties.icon;
            UnityEngine.Debug.Log(s);
        }
    }
}
