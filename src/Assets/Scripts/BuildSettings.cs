// What the build is made with: its store, and whether it is a debug build (admin panel, hidden shop items).
public static class BuildSettings
{
	public static TargetMarket Market = TargetMarket.GOOGLE;
	public static bool isDebug = false;
}
