// Stand-in for Google Play Games' saved games: plain, each named saved game is a data file, a cover and its played time under the data folder's gpgs/saves/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GooglePlayGames.BasicApi
{
	public class SavedGame
	{
		public string Name;
		public TimeSpan TotalTimePlayed;
		public DateTime LastModified;
		public string CoverImageUrl;
	}

	public class SavedGameClient
	{
		readonly PlayGamesPlatform platform;

		internal SavedGameClient(PlayGamesPlatform platform)
		{
			this.platform = platform;
		}

		static string Folder => Path.Combine(PlayGamesData.Folder, "saves");

		bool Ready => platform.localUser.authenticated && platform.Configuration.SavedGamesEnabled;

		static bool ValidName(string name)
		{
			// This check rejects only empty names, names the file system refuses, "." and "..".
			// The Play Games client accepts only 1 to 100 letters, digits, '-', '.', '_' or '~'.
			return !string.IsNullOrEmpty(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name != "." && name != "..";
		}

		public void FetchAll(Action<bool, List<SavedGame>> done)
		{
			var games = new List<SavedGame>();
			if (!Ready)
			{
				done(false, games);
				return;
			}
			if (Directory.Exists(Folder))
			{
				foreach (string file in Directory.GetFiles(Folder, "*.bin"))
					games.Add(Describe(Path.GetFileNameWithoutExtension(file)));
			}
			games.Sort((a, b) => a.LastModified.CompareTo(b.LastModified));
			done(true, games);
		}

		public void Open(string name, Action<bool, SavedGame> done)
		{
			if (!Ready || !ValidName(name))
				done(false, null);
			else
				done(true, Describe(name));
		}

		public void Write(SavedGame game, byte[] data, byte[] coverPng, TimeSpan played, Action<bool, SavedGame> done)
		{
			if (!Ready || game == null || !ValidName(game.Name) || data == null)
			{
				done(false, game);
				return;
			}
			Directory.CreateDirectory(Folder);
			string path = Path.Combine(Folder, game.Name);
			File.WriteAllBytes(path + ".bin", data);
			if (coverPng != null)
				File.WriteAllBytes(path + ".png", coverPng);
			File.WriteAllText(path + ".time", played.Ticks.ToString(CultureInfo.InvariantCulture));
			done(true, Describe(game.Name));
		}

		public void Read(SavedGame game, Action<bool, byte[]> done)
		{
			if (!Ready || game == null || !ValidName(game.Name))
			{
				done(false, null);
				return;
			}
			string path = Path.Combine(Folder, game.Name + ".bin");
			done(true, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
		}

		static SavedGame Describe(string name)
		{
			string path = Path.Combine(Folder, name);
			var game = new SavedGame { Name = name, CoverImageUrl = "" };
			if (File.Exists(path + ".bin"))
				game.LastModified = File.GetLastWriteTimeUtc(path + ".bin");
			if (File.Exists(path + ".png"))
				game.CoverImageUrl = "file://" + Path.GetFullPath(path + ".png");
			if (File.Exists(path + ".time") && long.TryParse(File.ReadAllText(path + ".time"), NumberStyles.Integer, CultureInfo.InvariantCulture, out long ticks))
				game.TotalTimePlayed = TimeSpan.FromTicks(ticks);
			return game;
		}
	}
}
