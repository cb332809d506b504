// The island: "Island" and the scenes of its SceneLoadManager.scenelist, each with its pixel-mode "_low" twin.
namespace Host
{
	public static class IslandScenes
	{
		public static void Register()
		{
		}
	}
}
