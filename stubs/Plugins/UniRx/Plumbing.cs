// Replacement for UniRx: the small inner parts (observable, observer, disposer, frame driver) behind the public types.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	internal sealed class Stream<T> : IObservable<T>
	{
		readonly Func<IObserver<T>, IDisposable> subscribe;

		public Stream(Func<IObserver<T>, IDisposable> subscribe)
		{
			this.subscribe = subscribe;
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			return subscribe(observer);
		}
	}

	internal sealed class Observer<T> : IObserver<T>
	{
		readonly Action<T> next;
		readonly Action completed;

		public Observer(Action<T> next, Action completed = null)
		{
			this.next = next;
			this.completed = completed;
		}

		public void OnNext(T value)
		{
			next(value);
		}

		public void OnError(Exception error)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
		}

		public void OnCompleted()
		{
			if (completed != null)
				completed();
		}
	}

	internal sealed class Disposer : IDisposable
	{
		Action action;

		public Disposer(Action action)
		{
			this.action = action;
		}

		public void Dispose()
		{
			var a = action;
			action = null;
			if (a != null)
				a();
		}
	}

	// The observers of one source; each notification goes to those subscribed when it starts.
	internal sealed class Broadcast<T>
	{
		readonly List<IObserver<T>> observers = new List<IObserver<T>>();

		public IDisposable Add(IObserver<T> observer)
		{
			observers.Add(observer);
			return new Disposer(() => observers.Remove(observer));
		}

		public void OnNext(T value)
		{
			foreach (var observer in observers.ToArray())
				observer.OnNext(value);
		}
	}

	// Runs the frame work of timers and frame streams once per engine frame, before the scripts' Update.
	// A tick that throws is logged and stopped, as Unity's dispatcher does; EngineLoop.Reset drops every tick.
	internal static class Frames
	{
		sealed class Tick : IDisposable
		{
			public Action action;

			public void Dispose()
			{
				action = null;
			}
		}

		static readonly List<Tick> ticks = new List<Tick>();
		static bool hooked;

		public static IDisposable Add(Action action)
		{
			if (!hooked)
			{
				hooked = true;
				EngineLoop.BeforeUpdate += Run;
				EngineLoop.Resetting += Drop;
			}
			var tick = new Tick { action = action };
			ticks.Add(tick);
			return tick;
		}

		static void Run()
		{
			foreach (var tick in ticks.ToArray())
			{
				var action = tick.action;
				if (action == null)
					continue;
				try
				{
					action();
				}
				catch (Exception e)
				{
					tick.action = null;
					Debug.LogException(e);
				}
			}
			ticks.RemoveAll(t => t.action == null);
		}

		static void Drop()
		{
			foreach (var tick in ticks)
				tick.action = null;
			ticks.Clear();
		}
	}
}
