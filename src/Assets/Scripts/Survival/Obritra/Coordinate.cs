/*
 * Ground position of a logged action as x and z attributes; height isn't kept.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("coordinate")]
	public class Coordinate
	{
		[XmlAttribute("x")]
		public float X;

		[XmlAttribute("z")]
		public float Z;
	}
}
