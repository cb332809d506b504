using System.Xml.Serialization;

[XmlType("add_pet")]
public class ShopTemplateActionsPet : ShopTemplateAction
{
    [XmlAttribute("color")]
    public NPCColorEnum color;
    [XmlAttribute("in_stock")]
    public int? InStock;

    public ShopTemplateActionsPet()
    {
    }

    public ShopTemplateActionsPet(string name, NPCColorEnum color, bool bonus = false) : base(name, bonus)
    {
        this.color = color;
    }   
}
