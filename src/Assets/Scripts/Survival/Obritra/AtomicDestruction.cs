/*
 * Logged action written as atomic_destruction, with a what and a wherewith element.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("atomic_destruction")]
	public sealed class AtomicDestruction : AtomicAction
	{
		[XmlElement("what")]
		public ActionEntityWhat What;

		[XmlElement("wherewith")]
		public ActionEntityWhereWith With;
	}
}
