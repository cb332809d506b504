using System.Xml.Serialization;

namespace Survival.Obritra
{
	// Quests of one group; of the weighted ones only one runs at a time
	[XmlType("obritra_group")]
	public class ObritraConfigGroup
	{
		[XmlElement("obritra")]
		public Obritra[] Incindents = new Obritra[0];
	}
}
