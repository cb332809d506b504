/*
 * Game timer written as XML attributes: a Guid id and its start time.
 */
using System;
using System.Xml.Serialization;

namespace Survival.Timer
{
	[XmlType("game_timer")]
	public class TimerData
	{
		[XmlAttribute("id")]
		public Guid Id;

		[XmlAttribute("start")]
		public DateTime Start;
	}
}
