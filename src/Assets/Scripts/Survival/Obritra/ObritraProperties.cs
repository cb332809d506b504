/*
 * A quest's start time, timer and repeats; QuestInfoPanel reads a null Timer or Repeats as not
 * offered.
 */
using System;
using System.Xml.Serialization;

namespace Survival.Obritra
{
	[XmlType("obritra_properties")]
	public class ObritraProperties
	{
		[XmlAttribute("start_time")]
		public DateTime StartTime;

		[XmlElement("timer")]
		public ObritraTimerProperties Timer;

		[XmlElement("repeats")]
		public ObritraRepeatProperties Repeats;
	}
}
