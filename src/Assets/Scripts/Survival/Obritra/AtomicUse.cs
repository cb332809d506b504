/*
 * Logged action written as atomic_use, with what and wherefrom elements.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("atomic_use")]
	public sealed class AtomicUse : AtomicAction
	{
		[XmlElement("what")]
		public ActionEntityWhat What;

		[XmlElement("wherefrom")]
		public ActionEntityWhereFrom From;
	}
}
