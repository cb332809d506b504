/*
 * Item templates read by XmlSerializer from a Resources text asset with an item_templates root,
 * with lookups by id or by name.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[XmlType("item_templates")]
public class ItemCollection
{
    [XmlElement("properties")]
    public ItemGlobalProperties Properties = new ItemGlobalProperties();

    [XmlElement("item_template")]
    public ItemTemplate[] Items = new ItemTemplate[0];

    public static ItemCollection LoadFromTextAsset(string path)
    {
        TextAsset ta = Resources.Load<TextAsset>(path);
        XmlSerializer serializer = new XmlSerializer(typeof(ItemCollection), new XmlRootAttribute("item_templates"));
        return serializer.Deserialize(new StringReader(ta.text)) as ItemCollection;
    }

    public ItemTemplate GetTemplate(int itemId)
    {
        // Array.Find returns the first match, or null when none matches, such as for an unknown
        // id.
        return Array.Find(Items, (ItemTemplate item) => { return item.itemId == itemId; });
    }

    public ItemTemplate GetTemplate(string itemName)
    {
        return Array.Find(Items, (ItemTemplate item) => { return item.itemName == itemName; });
    }
}
