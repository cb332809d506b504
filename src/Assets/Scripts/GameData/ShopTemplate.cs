/*
 * Describes one shop offer as read from XML: attributes for name, category, type, currency, cost
 * and flags, a properties element, and lists of item, money and pet grants. When the offer grants
 * exactly one item, the display helpers take its name, icon and description from that item's own
 * template; otherwise they use properties. CanAddInOfferList decides whether the offer may be
 * listed, given the ad setting and the pets the player already owns.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlType("shop_template")]
public class ShopTemplate
{
    [XmlAttribute("name")]
    public string name = string.Empty;
    [XmlAttribute("category")]
    public ShopCategory Category;
    [XmlAttribute("type")]
    public ShopItemType type;
    [XmlAttribute("currency")]
    public Currency currency;
    [XmlAttribute("cost")]
    public float cost;
    [XmlAttribute("isIgnore")]
    public bool isIgnore;
    [XmlAttribute("isnoads")]
    public bool isNoAds;
    [XmlAttribute("ribbon")]
    public ShopRibbon ribbon;

    public ShopTemplateProperties properties;

    /// <summary>
    /// The grant lists start as empty arrays rather than null; items.Length == 1 selects the
    /// single-item display path in the helpers below.
    /// </summary>
    [XmlElement("add_item")]
    public ShopTemplateActionsItems[] items = new ShopTemplateActionsItems[0];

    [XmlElement("add_money")]
    public ShopTemplateActionsMoney[] money = new ShopTemplateActionsMoney[0];

    [XmlElement("add_pet")]
    public ShopTemplateActionsPet[] pet = new ShopTemplateActionsPet[0];

    public Sprite GetShopIcon()
    {
        return MyLoad.sprite("UI/Shop/" + this.properties.icon);
    }       

    public Sprite GetIcon()
    {
        if (items.Length == 1)
        {
            ItemTemplate info = ParseObjects.instance.items.GetTemplate(items[0].name);
            return info == null ? null : info.GetIcon();
        }
        else
        {
            return MyLoad.GetIcon(this.properties.icon);
        }
    }

    public string GetName()
    {
        if (items.Length == 1)
        {
            ItemTemplate info = ParseObjects.instance.items.GetTemplate(items[0].name);
            return info.GetNameLocalization();
        }
        else
        {
            return Localization.GetText(this.properties.name);
        }
    }

    public string GetNameNotLocalization()
    {
        if (items.Length == 1)
        {
            ItemTemplate info = ParseObjects.instance.items.GetTemplate(items[0].name);
            return info.itemName;
        }
        else
        {
            return this.properties.name;
        }
    }

    public string GetDescription()
    {
        if (items.Length == 1)
        {
            ItemTemplate info = ParseObjects.instance.items.GetTemplate(items[0].name);
            return info.GetDescriptionLocalization();
        }
        else
        {
            return Localization.GetText(this.properties.description);
        }
    }

    /// <summary>
    /// For equippable items, shows stats followed by durability instead of the plain description.
    /// </summary>
    public string GetItemDescription()
    {
        if (items.Length == 1)
        {
            ItemTemplate info = ParseObjects.instance.items.GetTemplate(items[0].name);
            if (info.is_for_equip)
            {
                string text = string.Empty;
                text += info.GetStatsLocalization();
                text += info.GetDurabilityLocalization();
                return text;
            }
            return info.GetDescriptionLocalization();
        }
        else
        {
            return Localization.GetText(this.properties.description);
        }
    }

    /// <summary>
    /// Example: an offer with one item entry of amount 5 returns 5; an offer with two entries, or
    /// none, returns 1.
    /// </summary>
    public int GetCount()
    {
        if (items.Length == 1)
        {
            return items[0].amount;
        }
        return 1;
    }

    public int GetItemsCount()
    {
        return items.Length;
    }

    /// <summary>
    /// Returns false when ads are off and the offer is marked isnoads, or when the player already
    /// owns any listed pet in the listed color; an offer with no pets passes the second check.
    /// </summary>
    public bool CanAddInOfferList()
    {
        if (!Balance.showAds && this.isNoAds) return false;
        if (pet == null || pet.Length <= 0) return true;

        foreach (var petBuy in pet)
        {
            if (MyPlayer.instance.petCollection.isBuyColor(petBuy.name, petBuy.color))
            {
                return false;
            }
        }

        return true;
    }
}
