// The game's links for the current store: appLink true gives the link an installed app opens,
// false the web page MyOpenURL falls back to when no app answers.
public static class GameURL
{
	/// <summary>
	/// The bundle id used in the Amazon and Google Play review links.
	/// </summary>
	const string BundleID = "com.example.survivalisland";
	const string AppleID = "EXAMPLE_APPLE_ID";
	/// <summary>
	/// One value serves the more-apps links of all three markets.
	/// </summary>
	const string DeveloperID = "EXAMPLE_DEVELOPER_ID";
	const string Site = "https://example-game.com";
	const string VKPage = "vk.com/example-game";
	const string FBPage = "fb.com/example-game";

	/// <summary>
	/// Chooses by BuildSettings.Market: IOS and AMAZON have their own links, any other market gets
	/// Google Play's.
	/// </summary>
	public static string urlMoreApps(bool appLink)
	{
		switch (BuildSettings.Market)
		{
			case TargetMarket.IOS:
				return (appLink ? "itms-apps://" : "https://") + "apps.apple.com/developer/id" + DeveloperID;
			case TargetMarket.AMAZON:
				return appLink ? "amzn://apps/android?s=" + DeveloperID : "https://www.amazon.com/s?i=mobile-apps&k=" + DeveloperID;
			default:
				return appLink ? "market://dev?id=" + DeveloperID : "https://play.google.com/store/apps/dev?id=" + DeveloperID;
		}
	}

	public static string urlReview(bool appLink)
	{
		switch (BuildSettings.Market)
		{
			case TargetMarket.IOS:
				return (appLink ? "itms-apps://" : "https://") + "apps.apple.com/app/id" + AppleID + "?action=write-review";
			case TargetMarket.AMAZON:
				return appLink ? "amzn://apps/android?p=" + BundleID : "https://www.amazon.com/gp/mas/dl/android?p=" + BundleID;
			default:
				return appLink ? "market://details?id=" + BundleID : "https://play.google.com/store/apps/details?id=" + BundleID;
		}
	}

	/// <summary>
	/// appLink is ignored: help is the site's web page in both cases.
	/// </summary>
	public static string urlHelp(bool appLink)
	{
		return Site + "/help";
	}

	public static string urlVK(bool appLink)
	{
		return (appLink ? "vk://" : "https://") + VKPage;
	}

	public static string urlFB(bool appLink)
	{
		return appLink ? "fb://facewebmodal/f?href=https://" + FBPage : "https://" + FBPage;
	}
}
