// Stand-in for the PromoHub cross-promotion service: plain, keeps which banners are shown.
using UnityEngine;

public static class PromoHub
{
	public static bool BigShown { get; private set; }
	public static bool BannerShown { get; private set; }

	static PromoHub()
	{
		EngineLoop.Resetting += Hide;
	}

	public static void ShowBig()
	{
		BigShown = true;
	}

	public static void Show()
	{
		BannerShown = true;
	}

	public static void Hide()
	{
		BigShown = false;
		BannerShown = false;
	}
}
