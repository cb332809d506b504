/*
 * Logged action atomic_implement with what and wherewith; the daily reward logs one.
 */
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("atomic_implement")]
	public sealed class AtomicImplement : AtomicAction
	{
		[XmlElement("what")]
		public ActionEntityWhat What;

		[XmlElement("wherewith")]
		public ActionEntityWhereWith With;
	}
}
