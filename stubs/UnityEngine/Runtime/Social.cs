// Stand-in for Unity's Social: forwards to the active platform (the Google Play Games stand-in once activated); without one, a local user that never signs in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		static Social()
		{
			EngineLoop.Resetting += () => active = null;
		}

		public static ISocialPlatform Active
		{
			// Without a platform set, this falls back to an offline user that fails every call;
			// Unity falls back to its own local platform instead.
			get { return active ?? (active = new Offline()); }
			set { active = value; }
		}

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}

		class Offline : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser
			{
				get { return this; }
			}

			public bool authenticated
			{
				get { return false; }
			}

			public string userName
			{
				get { return ""; }
			}

			public string id
			{
				get { return ""; }
			}

			public void Authenticate(Action<bool> callback)
			{
				callback?.Invoke(false);
			}

			public void ReportScore(long score, string board, Action<bool> callback)
			{
				callback?.Invoke(false);
			}

			public void ReportProgress(string achievementID, double progress, Action<bool> callback)
			{
				callback?.Invoke(false);
			}

			public void LoadAchievements(Action<IAchievement[]> callback)
			{
				callback?.Invoke(new IAchievement[0]);
			}

			public void ShowAchievementsUI()
			{
			}

			public void ShowLeaderboardUI()
			{
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
	}
}
