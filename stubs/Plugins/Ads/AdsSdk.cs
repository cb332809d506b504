// Stand-in for the ads SDK behind the game's MyAppodeal: plain, an ad is shown at once and a rewarded video completes at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ads
{
	public enum AdType
	{
		Interstitial,
		RewardedVideo
	}

	public static class AdsSdk
	{
		public static bool Initialized { get; private set; }
		public static readonly List<KeyValuePair<AdType, string>> ShownAds = new List<KeyValuePair<AdType, string>>();
		static Action<string> rewardedVideoFinished;

		static AdsSdk()
		{
			EngineLoop.Resetting += () =>
			{
				Initialized = false;
				rewardedVideoFinished = null;
				ShownAds.Clear();
			};
		}

		public static void Initialize(Action<string> onRewardedVideoFinished)
		{
			Initialized = true;
			rewardedVideoFinished = onRewardedVideoFinished;
		}

		public static bool IsLoaded(AdType type)
		{
			return Initialized;
		}

		public static bool Show(AdType type, string placement)
		{
			if (!IsLoaded(type))
				return false;
			ShownAds.Add(new KeyValuePair<AdType, string>(type, placement));
			if (type == AdType.RewardedVideo && rewardedVideoFinished != null)
				rewardedVideoFinished(placement);
			return true;
		}
	}
}
