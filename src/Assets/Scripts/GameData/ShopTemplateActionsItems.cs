/*
 * Item grant in a shop offer. amount defaults to 1 when the attribute is absent, and the optional
 * in_stock value stays nullable through the same proxy pattern as Weight.
 */
using System.Xml.Serialization;

[XmlType("add_item")]
public class ShopTemplateActionsItems : ShopTemplateAction
{
    [XmlAttribute("amount")]
    public int amount = 1;
    [XmlIgnore]
    public int? InStock;
    [XmlAttribute("in_stock")]
    public int InStockXml { get { return InStock ?? 0; } set { InStock = value; } }
    public bool ShouldSerializeInStockXml() { return InStock.HasValue; }

    [System.NonSerialized]
    ItemTemplate _itemInfo;
    /// <summary>
    /// Looks up the item template by name on first access and caches it; a failed lookup leaves the
    /// cache null, so the lookup is tried again on the next access.
    /// </summary>
    public ItemTemplate itemInfo
    {
        get
        {
            if (_itemInfo == null)
            {
                _itemInfo = ParseObjects.instance.items.GetTemplate(name);
            }

            return _itemInfo;
        }
        set { _itemInfo = value; }
    }

    public ShopTemplateActionsItems()
    {
    }

    public ShopTemplateActionsItems(string name, int amount, bool bonus = false) : base(name, bonus)
    {
        this.amount = amount;
    }

    public override string ToString()
    {
        return string.Format("{0} {1} {2}", name, amount, this.Weight);
    }
}
