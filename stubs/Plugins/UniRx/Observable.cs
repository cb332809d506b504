// Replacement for UniRx's Observable: frame and time streams on the engine stand-in's frames and Time, and the operators the game calls.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
	public sealed class Scheduler
	{
		public static readonly Scheduler MainThreadIgnoreTimeScale = new Scheduler();

		Scheduler()
		{
		}
	}

	public static class Observable
	{
		// Float frame times: a due time counts as reached within this margin.
		const double Margin = 1e-4;

		public static IObservable<long> EveryUpdate()
		{
			return new Stream<long>(o =>
			{
				long frame = 0;
				return Frames.Add(() => o.OnNext(frame++));
			});
		}

		public static IObservable<long> Timer(TimeSpan dueTime, Scheduler scheduler = null)
		{
			return Ticks(dueTime, null, scheduler);
		}

		public static IObservable<long> Interval(TimeSpan period, Scheduler scheduler = null)
		{
			return Ticks(period, period, scheduler);
		}

		// Emits 0 once dueTime has passed, then 1, 2, ... every period (at most once a frame); scaled time unless the scheduler ignores the time scale.
		static IObservable<long> Ticks(TimeSpan dueTime, TimeSpan? period, Scheduler scheduler)
		{
			return new Stream<long>(o =>
			{
				Func<double> now = () => scheduler == Scheduler.MainThreadIgnoreTimeScale ? Time.unscaledTime : Time.time;
				var due = now() + dueTime.TotalSeconds;
				long count = 0;
				IDisposable tick = null;
				tick = Frames.Add(() =>
				{
					var t = now();
					if (t < due - Margin)
						return;
					if (period == null)
						tick.Dispose();
					else
						due = Math.Max(due + period.Value.TotalSeconds, t);
					o.OnNext(count++);
					if (period == null)
						o.OnCompleted();
				});
				return tick;
			});
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new Observer<T>(onNext));
		}

		public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
		{
			container.Add(disposable);
			return disposable;
		}

		public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
		{
			return new Stream<TResult>(o => source.Subscribe(new Observer<T>(x => o.OnNext(selector(x)), o.OnCompleted)));
		}

		public static IObservable<T> First<T>(this IObservable<T> source)
		{
			return new Stream<T>(o =>
			{
				var done = false;
				IDisposable upstream = null;
				upstream = source.Subscribe(new Observer<T>(x =>
				{
					if (done)
						return;
					done = true;
					if (upstream != null)
						upstream.Dispose();
					o.OnNext(x);
					o.OnCompleted();
				}));
				if (done)
					upstream.Dispose();
				return upstream;
			});
		}

		// Every frameCount frames, emits the latest value if one came since the last emission.
		public static IObservable<T> SampleFrame<T>(this IObservable<T> source, int frameCount)
		{
			return new Stream<T>(o =>
			{
				var latest = default(T);
				var fresh = false;
				var frames = 0;
				var tick = Frames.Add(() =>
				{
					if (++frames % frameCount != 0 || !fresh)
						return;
					fresh = false;
					o.OnNext(latest);
				});
				var upstream = source.Subscribe(new Observer<T>(x =>
				{
					latest = x;
					fresh = true;
				}));
				return new Disposer(() =>
				{
					tick.Dispose();
					upstream.Dispose();
				});
			});
		}

		public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source)
		{
			var property = new ReactiveProperty<T>();
			source.Subscribe(x => property.Value = x);
			return property;
		}

		public static IDisposable SubscribeToText(this IObservable<string> source, Text text)
		{
			return source.Subscribe(x => text.text = x);
		}

		// The toggle's current state, then each change.
		public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle)
		{
			return new Stream<bool>(o =>
			{
				o.OnNext(toggle.isOn);
				UnityAction<bool> listener = o.OnNext;
				toggle.onValueChanged.AddListener(listener);
				return new Disposer(() => toggle.onValueChanged.RemoveListener(listener));
			});
		}
	}
}
