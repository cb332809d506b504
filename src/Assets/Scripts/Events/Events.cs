using System;
using System.Collections.Generic;

// Event bus keyed by the event's type. Handlers are called synchronously, over a copy of the list,
// so a handler may add or remove listeners while an event is being raised.
public class Events
{
	private static readonly Events _instance = new Events();

	public static Events instance
	{
		get { return _instance; }
	}

	private struct Listener
	{
		public Delegate handler;
		public Action<GameEvent> call;
	}

	private readonly Dictionary<Type, List<Listener>> listeners = new Dictionary<Type, List<Listener>>();

	public void AddListener<T>(Action<T> handler) where T : GameEvent
	{
		if (handler == null)
		{
			return;
		}
		lock (listeners)
		{
			List<Listener> list;
			if (!listeners.TryGetValue(typeof(T), out list))
			{
				list = new List<Listener>();
				listeners[typeof(T)] = list;
			}
			if (list.FindIndex(l => l.handler.Equals(handler)) >= 0)
			{
				return;
			}
			list.Add(new Listener { handler = handler, call = e => handler((T)e) });
		}
	}

	public void RemoveListener<T>(Action<T> handler) where T : GameEvent
	{
		if (handler == null)
		{
			return;
		}
		lock (listeners)
		{
			List<Listener> list;
			if (listeners.TryGetValue(typeof(T), out list))
			{
				list.RemoveAll(l => l.handler.Equals(handler));
			}
		}
	}

	public void Raise(GameEvent evt)
	{
		if (evt == null)
		{
			return;
		}
		Listener[] copy;
		lock (listeners)
		{
			List<Listener> list;
			if (!listeners.TryGetValue(evt.GetType(), out list) || list.Count == 0)
			{
				return;
			}
			copy = list.ToArray();
		}
		foreach (Listener listener in copy)
		{
			listener.call(evt);
		}
	}
}
