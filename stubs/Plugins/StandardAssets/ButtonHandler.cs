// Stand-in for Standard Assets' mobile button: a tap on its object presses and releases the virtual button `Name`.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
	public class ButtonHandler : MonoBehaviour, IPointerClickHandler
	{
		public string Name;

		public void OnPointerClick(PointerEventData eventData)
		{
			CrossPlatformInputManager.SetButtonDown(Name);
			CrossPlatformInputManager.SetButtonUp(Name);
		}
	}
}
