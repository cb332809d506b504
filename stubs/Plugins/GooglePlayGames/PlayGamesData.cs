// Stand-in storage of the Google Play Games service: the signed-in player's values kept in files under the data folder's gpgs/.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace GooglePlayGames
{
	static class PlayGamesData
	{
		public static string Folder => Path.Combine(Application.persistentDataPath, "gpgs");

		public static Dictionary<string, double> Load(string file)
		{
			var values = new Dictionary<string, double>();
			string path = Path.Combine(Folder, file);
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.LastIndexOf('\t');
					if (tab > 0 && double.TryParse(line.Substring(tab + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
						values[line.Substring(0, tab)] = value;
				}
			}
			return values;
		}

		public static void Save(string file, Dictionary<string, double> values)
		{
			Directory.CreateDirectory(Folder);
			var lines = new List<string>();
			foreach (var pair in values)
				lines.Add(pair.Key + "\t" + pair.Value.ToString("R", CultureInfo.InvariantCulture));
			File.WriteAllLines(Path.Combine(Folder, file), lines);
		}
	}
}
