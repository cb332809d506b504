// Stand-in for Unity's ScrollRect: keeps the velocity; nothing scrolls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public Vector2 velocity { get; set; }
	}
}
