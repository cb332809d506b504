/*
 * Describes one reward card for XML: an interval length, a start time, the claimed interval
 * indexes, and the items, money and pets it grants. The nullable Quantity reaches XML only through
 * the QuantityXml proxy.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Survival.Interface.Game.Offer
{
    [XmlType("card")]
    public class Card
    {
        [XmlAttribute("interval")]
        public float IntervalDuration;

        [XmlIgnore]
        public int? Quantity;
        [XmlAttribute("quantity")]
        public int QuantityXml { get { return Quantity ?? 0; } set { Quantity = value; } }
        /// <summary>
        /// XmlSerializer calls this to decide whether to write the quantity attribute, so it is
        /// written only when Quantity has a value. Reading the attribute sets Quantity, and an
        /// absent attribute leaves it null.
        /// </summary>
        public bool ShouldSerializeQuantityXml() { return Quantity.HasValue; }

        [XmlAttribute("card_start")]
        public DateTime CardStart;

        [XmlArray("claimed_intervals")]
        public List<int> ClaimedIntervals;

        [XmlElement("add_item")]
        public ShopTemplateActionsItems[] Items = new ShopTemplateActionsItems[0];

        [XmlElement("add_money")]
        public ShopTemplateActionsMoney[] Money = new ShopTemplateActionsMoney[0];

        [XmlElement("add_pet")]
        public ShopTemplateActionsPet[] Pet = new ShopTemplateActionsPet[0];
    }
}
