// Stand-in for Unity's Selectable: keeps `interactable` and the sprite swap set; like Unity's it takes the pointer's press,
// so a press on a Button does not go to a pointer handler above it (an on-screen stick behind the HUD's buttons).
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

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public bool interactable { get; set; } = true;
		public SpriteState spriteState { get; set; }

		public virtual void OnPointerDown(PointerEventData eventData)
		{
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
		}

		internal bool Clickable()
		{
			return isActiveAndEnabled && interactable && CanvasGroup.Allows(gameObject, true);
		}
	}
}
