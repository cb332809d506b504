/*
 * One news entry mapped to XML attributes, with its picture looked up under UI/News by ImagePath.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[XmlType("news")]
public class News
{
    /// <summary>
    /// Stays true when the XML has no is_new attribute.
    /// </summary>
    [XmlAttribute("is_new")]
    public bool IsNew = true;
    [XmlAttribute("name")]
    public string Name;
    [XmlAttribute("link")]
    public string Link;
    [XmlAttribute("title")]
    public string Title;
    [XmlAttribute("text")]
    public string Text;
    [XmlAttribute("imagePath")]
    public string ImagePath;
    [XmlAttribute("date")]
    public DateTime NewsDate;

    public Sprite GetIcon()
    {
        return MyLoad.sprite("UI/News/" + string.Format(ImagePath));
    }
}
