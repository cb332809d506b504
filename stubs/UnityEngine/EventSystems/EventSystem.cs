// Stand-in for Unity's EventSystem; not Unity: Tap/Drag, the host's pointer, send pointer events in the order Unity's touch input does.
using System;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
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
			data.pointerDrag = Handler<IDragHandler>(from);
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
