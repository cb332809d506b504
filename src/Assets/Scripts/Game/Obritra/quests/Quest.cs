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
        [XmlAttribute("repeat")]
        public int? Repeats;

        [XmlAttribute("cost")]
        public float? Cost;

        [XmlAttribute("ratio")]
        public float Ratio;

        [XmlAttribute("count")]
        public int? Count;

        [XmlAttribute("currency")]
        public Currency Currency;
    }

    [XmlType("timer")]
    public class ObritraTimerProperties
    {
        [XmlAttribute("timer")]
        public float Timer;

        [XmlAttribute("cost")]
        public float? Cost;

        [XmlAttribute("ratio")]
        public float Ratio;


        [XmlAttribute("count")]
        public int Count;

        [XmlAttribute("currency")]
        public Currency Currency;

        [XmlAttribute("guid")]
        public Guid TimerGuid;
    }
}
