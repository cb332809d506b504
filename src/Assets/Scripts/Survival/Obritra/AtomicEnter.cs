/*
 * Logged action atomic_enter; it keeps only the base time and position.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("atomic_enter")]
	public sealed class AtomicEnter : AtomicAction
	{
	}
}
