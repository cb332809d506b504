// Stand-in for Unity's Selectable: keeps `interactable` and the sprite swap set.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }
		public Sprite pressedSprite { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public SpriteState spriteState { get; set; }

		internal bool Clickable()
		{
			return isActiveAndEnabled && interactable && CanvasGroup.Allows(gameObject, true);
		}
	}
}
