/*
 * Logged action written as atomic_accustom, with a what element only.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("atomic_accustom")]
	public sealed class AtomicAccustom : AtomicAction
	{
		[XmlElement("what")]
		public ActionEntityWhat What;
	}
}
