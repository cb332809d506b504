using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Survival.Timer
{
	[XmlType("timer_collection")]
	public class TimerCollection
	{
		private const string Root = "timer_collection";
		private const string FileName = "data/timers";

		[XmlArray("timers"), XmlArrayItem("timer")]
		public List<TimerData> Timers = new List<TimerData>();

		// The timer from the start of the game of each save slot
		[XmlArray("gamestart_timers"), XmlArrayItem("guid")]
		public Guid[] GamestartTimers = new Guid[3];

		public static TimerCollection LoadFromPersistentData(string path)
		{
			return LoadSaveHelper.LoadWithBackup<TimerCollection>(Root, path, FileName);
		}

		public static void SaveTimers(TimerCollection timers)
		{
			// The copy is written on the save thread while the game goes on
			var copy = new TimerCollection
			{
				Timers = timers.Timers.ConvertAll(q => new TimerData { Id = q.Id, Start = q.Start }),
				GamestartTimers = (Guid[]) timers.GamestartTimers.Clone()
			};
			LoadSaveHelper.SaveWithBackup(Root, copy, FileName);
		}
	}
}
