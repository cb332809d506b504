using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

// The save slots' copies in the cloud: Google Play Games' saved games, each under its cloud file name.
public static class GPGSSave
{
	private const string FILE_PREFIX = "Save_";

	private static SavedGameClient SavedGames
	{
		get { return PlayGamesPlatform.Instance.SavedGames; }
	}

	public static void SaveToCloud(string file, byte[] data, byte[] coverPng, TimeSpan played)
	{
		SavedGames.Open(file, (opened, game) =>
		{
			if (!opened)
			{
				MyDebug.LogError("GPGS SaveToCloud not opened " + file);
				return;
			}
			SavedGames.Write(game, data, coverPng, played, (written, saved) =>
			{
				if (!written)
					MyDebug.LogError("GPGS SaveToCloud not written " + file);
			});
		});
	}

	// the game as SaveController reads it from disk, and the URL of its cover; both null when it cannot be read
	public static void LoadFromCloud(string file, Action<SaveLoad> callbackData, Action<string> callbackURL)
	{
		SavedGames.Open(file, (opened, game) =>
		{
			if (!opened)
			{
				callbackData(null);
				callbackURL(null);
				return;
			}
			SavedGames.Read(game, (read, bytes) =>
			{
				callbackData(read ? SaveController.ByteArrayObjectTo(bytes) : null);
				callbackURL(read ? game.CoverImageUrl : null);
			});
		});
	}

	// there is no saved-games window: a new cloud game, named after the time; null when the service refuses
	public static void SelectSlotToSave(Action<string> callbackFileName)
	{
		string file = FILE_PREFIX + SaveController.GetDataTimeToString();
		SavedGames.Open(file, (opened, game) => callbackFileName(opened ? game.Name : null));
	}

	// there is no saved-games window: the cloud game saved last; null when there is none
	public static void SelectSlotToLoad(Action<string> callbackFileName)
	{
		SavedGames.FetchAll((fetched, games) =>
			callbackFileName(fetched && games.Count > 0 ? games[games.Count - 1].Name : null));
	}
}
