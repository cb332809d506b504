/*
 * Logged action atomic_death; it keeps only the base time and position.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("atomic_death")]
	public sealed class AtomicDeath : AtomicAction
	{
	}
}
