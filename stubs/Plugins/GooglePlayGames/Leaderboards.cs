// Stand-in for Google Play Games' leaderboard query types: plain values.
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart
	{
		PlayerCentered
	}

	public enum LeaderboardCollection
	{
		Public
	}

	public enum LeaderboardTimeSpan
	{
		AllTime
	}

	public class PlayGamesScore
	{
		public string leaderboardID;
		public long value;
	}

	public class LeaderboardScoreData
	{
		public PlayGamesScore PlayerScore;
	}
}
