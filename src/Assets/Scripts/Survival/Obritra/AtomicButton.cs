/*
 * Logged action written as atomic_button, with a what element only.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("atomic_button")]
	public sealed class AtomicButton : AtomicAction
	{
		[XmlElement("what")]
		public ActionEntityWhat What;
	}
}
