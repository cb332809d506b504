// Stand-in for Google Play Games' PlayGamesPlatform (sign-in, leaderboards, achievements, saved games): plain, a local player signs in and everything is kept under the data folder's gpgs/.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		const string ScoresFile = "scores.txt";
		const string ProgressFile = "achievements.txt";
		const string StepsFile = "achievement_steps.txt";

		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build());
				return instance;
			}
		}

		static PlayGamesPlatform()
		{
			EngineLoop.Resetting += () =>
			{
				if (instance != null)
					instance.user.signedIn = false;
				instance = null;
			};
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform(configuration);
		}

		public static void Activate()
		{
			Social.Active = Instance;
		}

		static void Log(string message)
		{
			if (DebugLogEnabled)
				Debug.Log("[Play Games] " + message);
		}

		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		PlayGamesPlatform(PlayGamesClientConfiguration configuration)
		{
			Configuration = configuration;
			SavedGames = new SavedGameClient(this);
		}

		public PlayGamesClientConfiguration Configuration { get; }
		public SavedGameClient SavedGames { get; }
		public string ShownUI { get; private set; }

		public ILocalUser localUser => user;

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
			{
				var scores = PlayGamesData.Load(ScoresFile);
				if (!scores.TryGetValue(board, out double best) || score > best)
					scores[board] = score;
				PlayGamesData.Save(ScoresFile, scores);
			}
			Log("ReportScore " + board + " " + score + ": " + ok);
			callback?.Invoke(ok);
		}

		/// <summary>
		/// This stub ignores start, rowCount, collection and timeSpan and fills in only the
		/// player's own stored score, whereas Play Games loads a page of leaderboard rows.
		/// </summary>
		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			PlayGamesData.Load(ScoresFile).TryGetValue(leaderboardId, out double score);
			callback(new LeaderboardScoreData { PlayerScore = new PlayGamesScore { leaderboardID = leaderboardId, value = (long)score } });
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
			{
				var progresses = PlayGamesData.Load(ProgressFile);
				if (!progresses.TryGetValue(achievementID, out double old) || progress > old)
					progresses[achievementID] = Math.Min(progress, 100.0);
				PlayGamesData.Save(ProgressFile, progresses);
			}
			Log("ReportProgress " + achievementID + " " + progress + ": " + ok);
			callback?.Invoke(ok);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			bool ok = user.authenticated && steps > 0;
			if (ok)
			{
				var allSteps = PlayGamesData.Load(StepsFile);
				allSteps.TryGetValue(achievementID, out double old);
				allSteps[achievementID] = old + steps;
				PlayGamesData.Save(StepsFile, allSteps);
			}
			Log("IncrementAchievement " + achievementID + " " + steps + ": " + ok);
			callback?.Invoke(ok);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			var achievements = new List<IAchievement>();
			if (user.authenticated)
			{
				foreach (var pair in PlayGamesData.Load(ProgressFile))
					achievements.Add(new PlayGamesAchievement(pair.Key, pair.Value));
			}
			callback(achievements.ToArray());
		}

		/// <summary>
		/// This stub only records which window was asked for, whereas Play Games opens its
		/// achievements screen.
		/// </summary>
		public void ShowAchievementsUI()
		{
			ShownUI = "achievements";
		}

		public void ShowLeaderboardUI()
		{
			ShownUI = "leaderboards";
		}
	}
}
