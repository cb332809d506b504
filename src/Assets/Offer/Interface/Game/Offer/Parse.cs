/*
 * Plain XML-mapped data classes for offers: ad timing and counters, reward lists, time windows,
 * chain timing and display settings. Each field is bound by attribute to an XML attribute or
 * element name, and XmlSerializer fills and writes them through those names. The only logic is the
 * optional duration, which tells "not given" apart from zero.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace Survival.Interface.Game.Offer
{
    [XmlType("ads_property")]
    public class AdsProperty
    {
        /// <summary>
        /// MinValue remains when set_time is absent, since the serializer leaves the initializer
        /// value in place.
        /// </summary>
        [XmlAttribute("set_time")]
        public DateTime SetTime = DateTime.MinValue;
        [XmlAttribute("period")]
        public float Period;
        [XmlAttribute("delay")]
        public float Delay;
        [XmlAttribute("delay_max")]
        public float DelayMax;
        [XmlAttribute("count")]
        public float Count;
        [XmlAttribute("current_count")]
        public float CurrentCount;
        [XmlAttribute("delay_stop")]
        public DateTime DelayStop = DateTime.MinValue;
        [XmlAttribute("next_reset")]
        public DateTime ResetTime;
        [XmlAttribute("view_offer")]
        public bool ViewOffer = true;
    }

    /// <summary>
    /// Each array starts empty, not null, so loops over a reward with none of these elements run
    /// zero times instead of hitting null.
    /// </summary>
    public class RewardCollection
    {
        [XmlElement("add_money")]
        public ShopTemplateActionsMoney[] Money = new ShopTemplateActionsMoney[] { };

        [XmlElement("add_item")]
        public ShopTemplateActionsItems[] Items = new ShopTemplateActionsItems[] { };

        [XmlElement("add_pet")]
        public ShopTemplateActionsPet[] Pet = new ShopTemplateActionsPet[] { };
    }


    public class OfferTimeParams
    {
        [XmlAttribute("start_time")]
        public DateTime StartTime = new DateTime(2000, 1, 1);
        [XmlAttribute("actual_start_time")]
        public DateTime ActualStartTime;
        /// <summary>
        /// Null means no duration was given. DurationXml maps it to and from the duration
        /// attribute. ShouldSerializeDurationXml makes the serializer omit the attribute while
        /// Duration is null. On reading, a missing attribute never calls the setter, so a missing
        /// duration round-trips as missing rather than as 0.
        /// </summary>
        [XmlIgnore]
        public float? Duration;
        [XmlAttribute("duration")]
        public float DurationXml { get { return Duration ?? 0; } set { Duration = value; } }
        public bool ShouldSerializeDurationXml() { return Duration.HasValue; }
        [XmlAttribute("after_start")]
        public float AfterStart;
        [XmlAttribute("end_time")]
        public DateTime EndTime = new DateTime(3000, 1, 1);
    }

    [XmlType("chains")]
    public class ChainParams
    {
        [XmlAttribute("chain")]
        public string ChainName;
        [XmlAttribute("time_min")]
        public float TimeMin;
        [XmlAttribute("time_max")]
        public float TimeMax;
        [XmlAttribute("current_chain_time")]
        public DateTime CurrentChainTime;
    }

    [XmlType("interface")]
    public class InterfaceParams
    {
        [XmlAttribute("ui")]
        public string InterfaceVariant;
        [XmlAttribute("icon")]
        public string ImagePath;
        [XmlAttribute("text")]
        public string OfferText;
        [XmlAttribute("awards_ui")]
        public AwardInterfaceType AwardsUi;
    }
}
