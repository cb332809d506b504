/*
 * Logged as atomic_exit; AtomicActionChecker.AddAction stops logging once one is added.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("atomic_exit")]
	public sealed class AtomicExit : AtomicAction
	{
	}
}
