/*
 * Pet grant in a shop offer that names the pet and its color; ShopTemplate.CanAddInOfferList
 * checks these against the player's owned pets, and in_stock stays null unless the XML sets it.
 */
using System.Xml.Serialization;

[XmlType("add_pet")]
public class ShopTemplateActionsPet : ShopTemplateAction
{
    [XmlAttribute("color")]
    public NPCColorEnum color;
    [XmlIgnore]
    public int? InStock;
    [XmlAttribute("in_stock")]
    public int InStockXml { get { return InStock ?? 0; } set { InStock = value; } }
    public bool ShouldSerializeInStockXml() { return InStock.HasValue; }

    public ShopTemplateActionsPet()
    {
    }

    public ShopTemplateActionsPet(string name, NPCColorEnum color, bool bonus = false) : base(name, bonus)
    {
        this.color = color;
    }   
}
