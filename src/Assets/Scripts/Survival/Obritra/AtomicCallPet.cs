/*
 * Logged action written as atomic_call_pet, with a what element only.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("atomic_call_pet")]
	public sealed class AtomicCallPet : AtomicAction
	{
		[XmlElement("what")]
		public ActionEntityWhat What;
	}
}
