/*
 * Holds the started, completed and failed quests of each save slot as UniRx reactive collections
 * and reads and writes them as XML through LoadSaveHelper with a backup. XmlSerializer sees only
 * the Xml array properties, which convert to and from jagged arrays; FromArrays always gives three
 * slots, filling missing or null ones with empty lists. Saving builds a new instance from those
 * arrays rather than passing the live collections.
 */
using System.Linq;
using System.Xml.Serialization;
using UniRx;

namespace Survival.Obritra
{
	// Started, completed and failed quests of each save slot
	[XmlType("current_obritras")]
	public class CurrentObritrasCollection
	{
		private const string Root = "current_obritras";
		private const string FileName = "data/currentObritras";

		/// <summary>
		/// Starting with three empty slots, an instance from the constructor, or from a file that
		/// lacks one of the elements, can be used at once.
		/// </summary>
		[XmlIgnore]
		public ReactiveCollection<Obritra>[] Started = NewSlots();
		[XmlIgnore]
		public ReactiveCollection<Obritra>[] Completed = NewSlots();
		[XmlIgnore]
		public ReactiveCollection<Obritra>[] Failed = NewSlots();

		// XmlSerializer takes no array of collections: the slots are written as arrays
		[XmlArray("started"), XmlArrayItem("slot"), XmlArrayItem("obritra", NestingLevel = 1)]
		public Obritra[][] StartedXml { get { return ToArrays(Started); } set { Started = FromArrays(value); } }
		[XmlArray("completed"), XmlArrayItem("slot"), XmlArrayItem("obritra", NestingLevel = 1)]
		public Obritra[][] CompletedXml { get { return ToArrays(Completed); } set { Completed = FromArrays(value); } }
		[XmlArray("failed"), XmlArrayItem("slot"), XmlArrayItem("obritra", NestingLevel = 1)]
		public Obritra[][] FailedXml { get { return ToArrays(Failed); } set { Failed = FromArrays(value); } }

		private static ReactiveCollection<Obritra>[] NewSlots()
		{
			return FromArrays(null);
		}

		private static Obritra[][] ToArrays(ReactiveCollection<Obritra>[] slots)
		{
			// A null slot becomes an empty array, so the XML keeps one slot element per slot; a
			// null slot array returns null.
			return slots == null ? null : slots.Select(q => q == null ? new Obritra[0] : q.ToArray()).ToArray();
		}

		private static ReactiveCollection<Obritra>[] FromArrays(Obritra[][] slots)
		{
			// Always three slots, the 0 to 2 range AddAction accepts: a file with two slots loads
			// them as slots 0 and 1 with slot 2 empty, and slots past the third are dropped.
			var result = new ReactiveCollection<Obritra>[3];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = new ReactiveCollection<Obritra>();
				if (slots == null || i >= slots.Length || slots[i] == null)
					continue;

				foreach (var obritra in slots[i])
					result[i].Add(obritra);
			}

			return result;
		}

		public static CurrentObritrasCollection LoadFromPersistentData(string path)
		{
			return LoadSaveHelper.LoadWithBackup<CurrentObritrasCollection>(Root, path, FileName);
		}

		public static void SaveCurrentObritras(CurrentObritrasCollection obritras)
		{
			// The copy of the lists is written on the save thread while the game goes on
			var copy = new CurrentObritrasCollection
			{
				StartedXml = obritras.StartedXml,
				CompletedXml = obritras.CompletedXml,
				FailedXml = obritras.FailedXml
			};
			LoadSaveHelper.SaveWithBackup(Root, copy, FileName);
		}
	}
}
