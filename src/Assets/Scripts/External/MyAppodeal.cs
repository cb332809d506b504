using Ads;
using UnityEngine;

// The game's ads over the ads SDK. Interstitials are shown only to players who have not bought "no ads";
// a rewarded video gives its reward here once it has been watched to the end: the revive in place,
// and the full health, food or dinosaur health of the sliders' "+" buttons. The other placements
// (RewardedChest, Offer) give theirs at the caller when the video was shown.
// An interstitial also greets the player back in the game, unless the game itself sent the player out
// (an ad, or a share or sign-in window: SetShow(true)).
public class MyAppodeal : MonoBehaviour
{
	private const string DEFAULT_PLACEMENT = "default";
	private const string RESUME_PLACEMENT = "Resume";

	private static MyAppodeal _instance;
	private static bool isShow;

	public static MyAppodeal instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("MyAppodeal");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<MyAppodeal>();
			}
			return _instance;
		}
	}

	public void Init()
	{
		if (!AdsSdk.Initialized)
		{
			AdsSdk.Initialize(RewardedVideoFinished);
		}
	}

	// a window of the game's own is about to cover it
	public static void SetShow(bool show)
	{
		isShow = show;
	}

	public static bool showInterstitial(string placement)
	{
		if (!Balance.showAds || !AdsSdk.IsLoaded(AdType.Interstitial))
		{
			return false;
		}
		isShow = true;
		Analytics.ShowAds("Interstitial", placement);
		return AdsSdk.Show(AdType.Interstitial, placement);
	}

	public static bool showRewardedVideo(string placement = DEFAULT_PLACEMENT)
	{
		if (!AdsSdk.IsLoaded(AdType.RewardedVideo))
		{
			return false;
		}
		isShow = true;
		Analytics.ShowAds("RewardedVideo", placement);
		return AdsSdk.Show(AdType.RewardedVideo, placement);
	}

	private static void RewardedVideoFinished(string placement)
	{
		switch (placement)
		{
			case "Resurrect":
				MyPlayer.instance.Resurrect();
				break;
			case "Add_HP":
				if (SlidersController.Instance != null)
					SlidersController.Instance.RewardVideoAddHp();
				break;
			case "Add_Food":
				if (SlidersController.Instance != null)
					SlidersController.Instance.RewardVideoAddFood();
				break;
			case "Add_Dino_HP":
				if (SlidersController.Instance != null)
					SlidersController.Instance.RewardVideoAddDinoHp();
				break;
		}
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			return;
		}
		bool sentOut = isShow;
		isShow = false;
		if (!sentOut)
		{
			showInterstitial(RESUME_PLACEMENT);
		}
	}
}
