/*
 * Logged action written as atomic_resurrect, with a what element only.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("atomic_resurrect")]
	public sealed class AtomicResurrect : AtomicAction
	{
		[XmlElement("what")]
		public ActionEntityWhat What;
	}
}
