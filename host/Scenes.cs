// The scenes that the game loads, as the host registers them: the root objects each (unwritten)
// Unity scene would hold, with the few values its inspector would set.
namespace Host
{
	public static class Scenes
	{
		private static bool registered;

		public static void Register()
		{
			if (registered)
			{
				return;
			}
			registered = true;
			MenuScenes.Register();
			IslandScenes.Register();
		}
	}
}
