/*
 * Icon, name and description attributes of a shop offer; each is an empty string when the XML
 * omits it.
 */
using System.Xml.Serialization;

[XmlType("properties")]
public class ShopTemplateProperties
{
    [XmlAttribute("icon")]
    public string icon = string.Empty;
    [XmlAttribute("name")]
    public string name = string.Empty;
    [XmlAttribute("description")]
    public string description = string.Empty;
}
