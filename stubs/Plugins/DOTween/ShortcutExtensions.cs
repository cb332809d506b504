// Replacement for DOTween (DG.Tweening): the DO… shortcuts, which tween real component state.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		private static Tweener To(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue)
		{
			return DOTween.Add(new Tweener(target, duration, getter, setter, s => endValue));
		}

		private static Tweener ToFloat(object target, float duration, Func<float> getter, Action<float> setter, float endValue)
		{
			return To(target, duration, () => new Vector3(getter(), 0f, 0f), v => setter(v.x), new Vector3(endValue, 0f, 0f));
		}

		private static Tweener ToRotation(Transform target, float duration, Func<Quaternion> getter, Action<Quaternion> setter, Func<Vector3> endEuler)
		{
			return DOTween.Add(new Tweener(target, duration, () => getter().eulerAngles, v => setter(Quaternion.Euler(v)), s =>
			{
				Vector3 e = endEuler();
				return new Vector3(s.x + DeltaAngle(s.x, e.x), s.y + DeltaAngle(s.y, e.y), s.z + DeltaAngle(s.z, e.z));
			}));
		}

		private static float DeltaAngle(float from, float to)
		{
			float d = (to - from) % 360f;
			if (d > 180f)
			{
				d -= 360f;
			}
			else if (d < -180f)
			{
				d += 360f;
			}
			return d;
		}

		private static Color WithAlpha(Color c, float a)
		{
			return new Color(c.r, c.g, c.b, a);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return To(target, duration, () => target.position, v => target.position = v, endValue);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return ToFloat(target, duration, () => target.position.y, y =>
			{
				Vector3 p = target.position;
				target.position = new Vector3(p.x, y, p.z);
			}, endValue);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
		}

		/// <summary>
		/// This stub ignores the snapping argument, whereas DOTween rounds the tweened values to
		/// whole numbers when snapping is true.
		/// </summary>
		public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
		{
			Vector3 applied = Vector3.zero;
			return To(target, duration, () => applied, v =>
			{
				target.localPosition += v - applied;
				applied = v;
			}, byValue);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			return ToRotation(target, duration, () => target.rotation, q => target.rotation = q, () => endValue);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			return ToRotation(target, duration, () => target.localRotation, q => target.localRotation = q, () => endValue);
		}

		public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
		{
			return ToRotation(target, duration, () => target.rotation, q => target.rotation = q, () =>
			{
				Vector3 direction = towards - target.position;
				return direction.sqrMagnitude > 0f ? Quaternion.LookRotation(direction).eulerAngles : target.rotation.eulerAngles;
			});
		}

		public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			Tweener tweener = DOTween.Add(new Tweener(target, duration, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v), s => s));
			tweener.shape = (s, e, p) =>
			{
				float wave = MathF.Sin(p * vibrato * MathF.PI) * (1f - p);
				return s + punch * (wave < 0f ? wave * Math.Clamp(elasticity, 0f, 1f) : wave);
			};
			return tweener;
		}

		/// <summary>
		/// This stub ignores pathMode, whereas DOTween uses it to set how the target is turned
		/// along the path when a look-ahead is set.
		/// </summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
		{
			Tweener tweener = To(target, duration, () => target.position, v => target.position = v, Vector3.zero);
			List<Vector3> samples = null;
			List<float> lengths = null;
			tweener.shape = (s, e, p) =>
			{
				if (samples == null)
				{
					samples = new List<Vector3>();
					lengths = new List<float>();
					SamplePath(s, path, pathType, samples, lengths);
				}
				int loop = (int)MathF.Floor(p);
				Vector3 offset = (samples[samples.Count - 1] - samples[0]) * loop;
				float distance = (p - loop) * lengths[lengths.Count - 1];
				int i = lengths.BinarySearch(distance);
				if (i >= 0)
				{
					return samples[i] + offset;
				}
				i = ~i;
				if (i >= samples.Count)
				{
					return samples[samples.Count - 1] + offset;
				}
				float span = lengths[i] - lengths[i - 1];
				return Vector3.LerpUnclamped(samples[i - 1], samples[i], span > 0f ? (distance - lengths[i - 1]) / span : 1f) + offset;
			};
			return tweener;
		}

		private static void SamplePath(Vector3 start, Vector3[] path, PathType pathType, List<Vector3> samples, List<float> lengths)
		{
			List<Vector3> points = new List<Vector3> { start };
			foreach (Vector3 point in path)
			{
				if (point != points[points.Count - 1])
				{
					points.Add(point);
				}
			}
			samples.Add(start);
			lengths.Add(0f);
			int steps = pathType == PathType.CatmullRom ? 10 : 1;
			int n = points.Count;
			bool closed = n > 2 && (points[0] - points[n - 1]).sqrMagnitude < 0.0001f;
			for (int i = 0; i + 1 < n; i++)
			{
				Vector3 p0 = i > 0 ? points[i - 1] : points[closed ? n - 2 : 0];
				Vector3 p1 = points[i];
				Vector3 p2 = points[i + 1];
				Vector3 p3 = i + 2 < n ? points[i + 2] : points[closed ? 1 : n - 1];
				for (int k = 1; k <= steps; k++)
				{
					float t = (float)k / steps;
					Vector3 point = steps == 1 ? p2 : 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
					lengths.Add(lengths[lengths.Count - 1] + (point - samples[samples.Count - 1]).magnitude);
					samples.Add(point);
				}
			}
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			return To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
		{
			return ToFloat(target, duration, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
		{
			return ToFloat(target, duration, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue);
		}

		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
		{
			return To(target, duration, () => target.sizeDelta, v => target.sizeDelta = v, endValue);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return ToFloat(target, duration, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue);
		}

		public static Tweener DOFade(this Text target, float endValue, float duration)
		{
			return ToFloat(target, duration, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue);
		}

		public static Tweener DOFade(this Material target, float endValue, float duration)
		{
			return ToFloat(target, duration, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue);
		}

		public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
		{
			return ToFloat(target, duration, () => target.GetFloat(property), f => target.SetFloat(property, f), endValue);
		}

		public static Tweener DOFade(this AudioSource target, float endValue, float duration)
		{
			return ToFloat(target, duration, () => target.volume, v => target.volume = v, endValue);
		}

		public static Tweener DOValue(this Slider target, float endValue, float duration)
		{
			return ToFloat(target, duration, () => target.value, v => target.value = v, endValue);
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.ForTarget(target, t => t.Kill(complete));
		}

		public static int DOKill(this Material target, bool complete = false)
		{
			return DOTween.ForTarget(target, t => t.Kill(complete));
		}

		public static int DOPause(this Component target)
		{
			return DOTween.ForTarget(target, t => t.playing = false);
		}

		public static int DORestart(this Component target)
		{
			return DOTween.ForTarget(target, t => t.Restart());
		}
	}
}
