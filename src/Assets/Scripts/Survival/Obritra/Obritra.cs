using System.Collections.Generic;
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("incindent")]
	public class Obritra
	{
		[XmlAttribute("name")]
		public string Name;

		[XmlIgnore]
		public float? Weight;
		[XmlAttribute("weight")] public float WeightXml { get { return Weight ?? 0; } set { Weight = value; } }
		public bool ShouldSerializeWeightXml() { return Weight.HasValue; }

		[XmlElement("properties")]
		public ObritraProperties Properties = new ObritraProperties();

		[XmlElement("quest")]
		public Quest Quest = new Quest();

		// Conditions to start and to complete; an empty list holds at once
		[XmlElement("start")]
		public List<Condition> Starts = new List<Condition>();

		[XmlElement("complete")]
		public List<Condition> Completes = new List<Condition>();

		[XmlElement("aftermath_item")]
		public List<Aftermath> Aftermaths = new List<Aftermath>();

		// One quest is one name: a saved copy equals its config
		public override bool Equals(object obj)
		{
			Obritra other = obj as Obritra;
			return other != null && other.Name == Name;
		}

		public override int GetHashCode()
		{
			return Name == null ? 0 : Name.GetHashCode();
		}
	}
}
