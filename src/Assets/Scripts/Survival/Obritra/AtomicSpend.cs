/*
 * Logged action written as atomic_spend, with what and wherefrom elements.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("atomic_spend")]
	public sealed class AtomicSpend : AtomicAction
	{
		[XmlElement("what")]
		public ActionEntityWhat What;

		[XmlElement("wherefrom")]
		public ActionEntityWhereFrom From;
	}
}
