// Stand-in for Unity's EventSystem; not Unity: Tap/Drag/Hold, the host's pointer, send pointer events in the order Unity's touch input
// does.
using System;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		// Unity's pixelDragThreshold
		const float DragThreshold = 10f;

		public static void Tap(GameObject go)
		{
			if (!Reachable(go))
			{
				return;
			}
			PointerEventData data = new PointerEventData(null) { position = go.transform.position };
			GameObject press = Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d)) ?? Handler<IPointerClickHandler>(go);
			data.pointerPress = press;
			if (press == null)
			{
				return;
			}
			Execute<IPointerUpHandler>(press, data, (h, d) => h.OnPointerUp(d));
			if (Handler<IPointerClickHandler>(go) == press)
			{
				Execute<IPointerClickHandler>(press, data, (h, d) => h.OnPointerClick(d));
			}
		}

		public static void Drag(GameObject from, GameObject to)
		{
			if (!Reachable(from) || !Reachable(to))
			{
				return;
			}
			PointerEventData data = new PointerEventData(null) { position = from.transform.position };
			data.pointerPress = Send<IPointerDownHandler>(from, data, (h, d) => h.OnPointerDown(d));
			// No initialize-potential-drag event goes to the drag handler at the press, though
			// Unity's input module sends one there.
			data.pointerDrag = Handler<IDragHandler>(from);
			// Begin drag is sent however near `to` lies to `from`; Unity's input module begins a
			// drag only once the pointer has moved its drag threshold, 10 pixels by default.
			Execute<IBeginDragHandler>(data.pointerDrag, data, (h, d) => h.OnBeginDrag(d));
			data.position = to.transform.position;
			Execute<IDragHandler>(data.pointerDrag, data, (h, d) => h.OnDrag(d));
			data.pointerEnter = Send<IPointerEnterHandler>(to, data, (h, d) => h.OnPointerEnter(d));
			Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp(d));
			if (data.pointerDrag != null)
			{
				Send<IDropHandler>(to, data, (h, d) => h.OnDrop(d));
			}
			Execute<IEndDragHandler>(data.pointerDrag, data, (h, d) => h.OnEndDrag(d));
			Execute<IPointerExitHandler>(data.pointerEnter, data, (h, d) => h.OnPointerExit(d));
		}

		// A finger held on go: down (a frame), moved by offset and kept there for seconds of frames, then up; one that moved less
		// than Unity's drag threshold clicks too. It is Input's touch meanwhile.
		public static void Hold(GameObject go, Vector2 offset, float seconds)
		{
			if (!Reachable(go))
			{
				return;
			}
			PointerEventData data = new PointerEventData(null) { position = go.transform.position };
			Input.touches = new[] { new Touch { position = data.position, phase = TouchPhase.Began } };
			data.pointerPress = Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d)) ?? Handler<IPointerClickHandler>(go);
			data.pointerDrag = Handler<IDragHandler>(go);
			EngineLoop.Step();
			bool moved = offset.magnitude >= DragThreshold;
			if (moved)
			{
				data.position += offset;
				Input.touches = new[] { new Touch { position = data.position, phase = TouchPhase.Moved } };
				Execute<IBeginDragHandler>(data.pointerDrag, data, (h, d) => h.OnBeginDrag(d));
				Execute<IDragHandler>(data.pointerDrag, data, (h, d) => h.OnDrag(d));
			}
			EngineLoop.Run(seconds);
			Input.touches = new[] { new Touch { position = data.position, phase = TouchPhase.Ended } };
			Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp(d));
			if (moved)
			{
				Execute<IEndDragHandler>(data.pointerDrag, data, (h, d) => h.OnEndDrag(d));
			}
			else if (data.pointerPress != null && Handler<IPointerClickHandler>(go) == data.pointerPress)
			{
				Execute<IPointerClickHandler>(data.pointerPress, data, (h, d) => h.OnPointerClick(d));
			}
		}

		/// <summary>
		/// The pointer is taken to be over go itself, with no raycast as in Unity, so nothing drawn
		/// above go intercepts the event.
		/// </summary>
		static bool Reachable(GameObject go)
		{
			return go != null && go.activeInHierarchy && CanvasGroup.Allows(go, false);
		}

		static bool Receives(Component c)
		{
			Behaviour behaviour = c as Behaviour;
			return behaviour == null || behaviour.isActiveAndEnabled;
		}

		static GameObject Handler<T>(GameObject go) where T : class
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				foreach (Component c in t.GetComponents<Component>())
				{
					if (c is T && Receives(c))
					{
						return t.gameObject;
					}
				}
			}
			return null;
		}

		static void Execute<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call) where T : class
		{
			if (go == null)
			{
				return;
			}
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is T handler && Receives(c))
				{
					call(handler, data);
				}
			}
		}

		static GameObject Send<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call) where T : class
		{
			GameObject target = Handler<T>(go);
			Execute(target, data, call);
			return target;
		}
	}
}
