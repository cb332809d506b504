/*
 * Logged action atomic_get, the only action type with what, wherewith and wherefrom elements.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("atomic_get")]
	public sealed class AtomicGet : AtomicAction
	{
		[XmlElement("what")]
		public ActionEntityWhat What;

		[XmlElement("wherewith")]
		public ActionEntityWhereWith With;

		[XmlElement("wherefrom")]
		public ActionEntityWhereFrom From;
	}
}
