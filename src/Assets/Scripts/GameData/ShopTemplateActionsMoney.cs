/*
 * Currency grant in a shop offer, giving which currency and how much, plus an optional in_stock
 * value that stays null unless the attribute is present.
 */
using System.Xml.Serialization;

[XmlType("add_money")]
public class ShopTemplateActionsMoney : ShopTemplateAction
{
    [XmlAttribute("currency")]
    public Currency currency;
    [XmlAttribute("amount")]
    public int amount;
    [XmlIgnore]
    public int? InStock;
    [XmlAttribute("in_stock")]
    public int InStockXml { get { return InStock ?? 0; } set { InStock = value; } }
    public bool ShouldSerializeInStockXml() { return InStock.HasValue; }

    public ShopTemplateActionsMoney()
    {
    }

    public ShopTemplateActionsMoney(string name, Currency currency, int amount, bool bonus = false) : base(name, bonus)
    {
        this.currency = currency;
        this.amount = amount;
    }


    /// <summary>
    /// Prints name, currency, amount and weight; an unset weight prints as empty text.
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0} {1} {2} {3}", name, currency, amount, this.Weight);
    }
}
