// Stand-in for Unity's Canvas: keeps `enabled`; nothing is drawn.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public static void ForceUpdateCanvases()
		{
		}
	}
}
