using System.Collections.Generic;
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("condition")]
	public class Condition
	{
		// How many actions must be done, 0 = all of them
		[XmlAttribute("choice")]
		public int Choice;

		/// <summary>
		/// Actions sit directly under condition, with no wrapper element.
		/// </summary>
		[XmlElement("action")]
		public List<Action> Actions = new List<Action>();
	}
}
