// The scenes from the logo to the menu: "Logo", "SceneLoader", "Menu" and its additive UI scenes.
using UnityEngine.SceneManagement;

namespace Host
{
	public static class MenuScenes
	{
		public static void Register()
		{
			SceneManager.Register("Logo", () => { });
		}
	}
}
