// Stand-in for a Google Play Games achievement as loaded: plain values.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesAchievement : IAchievement
	{
		public PlayGamesAchievement(string id, double percentCompleted)
		{
			this.id = id;
			this.percentCompleted = percentCompleted;
		}

		public string id { get; }
		public double percentCompleted { get; }
		public bool completed => percentCompleted >= 100.0;
	}
}
