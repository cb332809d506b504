// Replacement for DOTween (DG.Tweening): tweens advance on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Linear,
		OutQuad,
		InOutSine,
		OutSine,
		OutExpo,
		InOutExpo
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum PathType
	{
		Linear,
		CatmullRom
	}

	public enum PathMode
	{
		Full3D
	}

	public static class DOTween
	{
		public static float timeScale = 1f;

		private static readonly List<Tween> tweens = new List<Tween>();
		private static bool hooked;

		public static Sequence Sequence()
		{
			return Add(new Sequence());
		}

		internal static T Add<T>(T tween) where T : Tween
		{
			if (!hooked)
			{
				hooked = true;
				EngineLoop.AfterUpdate += Update;
				EngineLoop.Resetting += () =>
				{
					tweens.Clear();
					timeScale = 1f;
				};
			}
			tweens.Add(tween);
			return tween;
		}

		internal static void Remove(Tween tween)
		{
			tweens.Remove(tween);
		}

		internal static int ForTarget(object target, Action<Tween> action)
		{
			int count = 0;
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.killed && tween.target == target)
				{
					action(tween);
					count++;
				}
			}
			return count;
		}

		private static void Update()
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.killed)
				{
					continue;
				}
				if (tween.target is UnityEngine.Object obj && obj == null)
				{
					tween.Kill();
				}
				else if (tween.playing)
				{
					tween.Goto(tween.position + (tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale);
				}
			}
			tweens.RemoveAll(t => t.killed);
		}

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InOutSine:
					return (1f - MathF.Cos(MathF.PI * t)) / 2f;
				case Ease.OutSine:
					return MathF.Sin(MathF.PI * t / 2f);
				case Ease.OutExpo:
					return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
				case Ease.InOutExpo:
					if (t <= 0f || t >= 1f)
					{
						return t <= 0f ? 0f : 1f;
					}
					return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, 10f - 20f * t)) / 2f;
				// Any ease not listed above, OutQuad among them, takes this OutQuad curve, so t =
				// 0.5 gives 0.75. Real DOTween computes each of its eases by its own formula, so
				// an unlisted ease moves differently there.
				default:
					return t * (2f - t);
			}
		}
	}
}
