// Stand-in for Unity's UnityEngine.Analytics namespace: the game imports it (MyPlayer) but calls nothing in it; its events go through AppMetrica.
namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}
}
