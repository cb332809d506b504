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

        [XmlAttribute("quantity")]
        public int? Quantity;

        [XmlAttribute("card_start")]
        public DateTime CardStart;

        [XmlArray("claimed_intervals")]
        public List<int> ClaimedIntervals;

        [XmlElement("add_item")]
        public ShopTemplate.Actions.Items[] Items = new ShopTemplate.Actions.Items[0];

        [XmlElement("add_money")]
        public ShopTemplate.Actions.Money[] Money = new ShopTemplate.Actions.Money[0];

        [XmlElement("add_pet")]
        public ShopTemplate.Actions.Pet[] Pet = new ShopTemplate.Actions.Pet[0];
    }
}
