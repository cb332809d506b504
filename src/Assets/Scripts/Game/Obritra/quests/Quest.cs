/*
 * XML-mapped quest data: a quest with its icon and description, plus its claimed and looked flags,
 * and separate repeat and timer settings. Each nullable repeat, cost and count is hidden from
 * XmlSerializer and exposed through a proxy property. The proxy reads 0 when the value is null,
 * and its ShouldSerialize method writes the attribute only when a value is set.
 */
using System;
using System.Xml.Serialization;

namespace Survival.Obritra
{
    [Serializable]
    [XmlType("quest")]
    public class Quest
    {
        [XmlElement("properties")] 
        public QuestProperties Properties;

        [XmlAttribute("claimed")]
        public bool Claimed;

        [XmlAttribute("looked")]
        public bool Looked;
    }

    [XmlType("properties")]
    public class QuestProperties
    {
        [XmlAttribute("icon")]
        public string Icon;

        [XmlAttribute("description")]
        public string Description;
    }

    [XmlType("repeats")]
    public class ObritraRepeatProperties
    {
        [XmlIgnore]
        public int? Repeats;
        /// <summary>
        /// On read, a present repeat attribute sets Repeats, even to 0, while an absent one leaves
        /// Repeats null, so null and 0 stay distinct.
        /// </summary>
        [XmlAttribute("repeat")] public int RepeatsXml { get { return Repeats ?? 0; } set { Repeats = value; } }
        public bool ShouldSerializeRepeatsXml() { return Repeats.HasValue; }

        [XmlIgnore]
        public float? Cost;
        [XmlAttribute("cost")] public float CostXml { get { return Cost ?? 0; } set { Cost = value; } }
        public bool ShouldSerializeCostXml() { return Cost.HasValue; }

        [XmlAttribute("ratio")]
        public float Ratio;

        [XmlIgnore]
        public int? Count;
        [XmlAttribute("count")] public int CountXml { get { return Count ?? 0; } set { Count = value; } }
        public bool ShouldSerializeCountXml() { return Count.HasValue; }

        [XmlAttribute("currency")]
        public Currency Currency;
    }

    [XmlType("timer")]
    public class ObritraTimerProperties
    {
        [XmlAttribute("timer")]
        public float Timer;

        [XmlIgnore]
        public float? Cost;
        [XmlAttribute("cost")] public float CostXml { get { return Cost ?? 0; } set { Cost = value; } }
        public bool ShouldSerializeCostXml() { return Cost.HasValue; }

        [XmlAttribute("ratio")]
        public float Ratio;


        /// <summary>
        /// Unlike the repeat count, this count is a plain int, so it is always written and defaults
        /// to 0 when absent.
        /// </summary>
        [XmlAttribute("count")]
        public int Count;

        [XmlAttribute("currency")]
        public Currency Currency;

        /// <summary>
        /// XmlSerializer writes the Guid in its standard string form and expects that form back on
        /// read.
        /// </summary>
        [XmlAttribute("guid")]
        public Guid TimerGuid;
    }
}
