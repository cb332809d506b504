// Stand-in for Unity's BaseEventData and PointerEventData: what the host's taps and drags hand to the handlers.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public GameObject pointerPress;
		public GameObject pointerDrag;
		public GameObject pointerEnter;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}
}
