/*
 * Logged action written as atomic_drop, with a what element only.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("atomic_drop")]
	public sealed class AtomicDrop : AtomicAction
	{
		[XmlElement("what")]
		public ActionEntityWhat What;
	}
}
