using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Survival.Obritra
{
	// Everything the player did, per save slot
	[XmlType("atomic_actions_log")]
	public class AtomicActionsLog
	{
		private const string Root = "atomic_actions_log";
		private const string FileName = "data/atomicActionsLog";

		/// <summary>
		/// Ignored so the lists are written only through AtomicActionsSlotXml.
		/// </summary>
		[XmlIgnore]
		public List<AtomicAction>[] AtomicActionsSlot = FromArrays(null);

		// XmlSerializer takes no array of lists: the slots are written as arrays
		[XmlArray("slots"), XmlArrayItem("slot"), XmlArrayItem("action", NestingLevel = 1)]
		public AtomicAction[][] AtomicActionsSlotXml
		{
			// Builds fresh arrays, so the written copy holds no list shared with the live log.
			get { return AtomicActionsSlot.Select(q => q.ToArray()).ToArray(); }
			set { AtomicActionsSlot = FromArrays(value); }
		}

		private static List<AtomicAction>[] FromArrays(AtomicAction[][] slots)
		{
			// Always three slots. A missing or null slot becomes an empty list, and slots past the
			// third are dropped.
			var result = new List<AtomicAction>[3];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = slots == null || i >= slots.Length || slots[i] == null
					? new List<AtomicAction>()
					: new List<AtomicAction>(slots[i]);
			}

			return result;
		}

		public static AtomicActionsLog LoadFromPersistentData(string path)
		{
			return LoadSaveHelper.LoadWithBackup<AtomicActionsLog>(Root, path, FileName);
		}

		public static void SaveActionsLog(AtomicActionsLog log)
		{
			// The copy of the lists is written on the save thread while the game goes on
			LoadSaveHelper.SaveWithBackup(Root, new AtomicActionsLog { AtomicActionsSlotXml = log.AtomicActionsSlotXml }, FileName);
		}
	}
}
