// Replacement for DOTween (DG.Tweening): tweens, tweeners and sequences, played by DOTween's frame hook.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal float delay;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool unscaled;
		internal bool playing = true;
		internal bool complete;
		internal bool killed;
		internal float position;
		internal Sequence parent;
		internal TweenCallback onComplete;

		internal float FullDuration => delay + duration * Math.Max(loops, 1);

		public void Restart()
		{
			if (killed)
			{
				return;
			}
			Rewind();
			playing = true;
		}

		public void Kill(bool complete = false)
		{
			if (killed)
			{
				return;
			}
			if (complete && loops >= 0)
			{
				Goto(FullDuration);
			}
			killed = true;
		}

		internal virtual void Rewind()
		{
			position = 0f;
			complete = false;
		}

		internal void Goto(float to)
		{
			position = to;
			if (killed || complete || position < delay)
			{
				return;
			}
			float local = position - delay;
			int loop;
			float u;
			if (loops >= 0 && local >= duration * loops - 0.0001f)
			{
				loop = loops - 1;
				u = 1f;
				complete = true;
			}
			else if (duration <= 0f)
			{
				loop = 0;
				u = 1f;
			}
			else
			{
				loop = (int)(local / duration);
				u = local / duration - loop;
			}
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
			{
				u = 1f - u;
			}
			Apply(loop, u);
			if (complete)
			{
				onComplete?.Invoke();
				if (complete && parent == null)
				{
					killed = true;
				}
			}
		}

		internal abstract void Apply(int loop, float u);
	}

	public class Tweener : Tween
	{
		private readonly Func<Vector3> getter;
		private readonly Action<Vector3> setter;
		private readonly Func<Vector3, Vector3> endOf;
		internal Func<Vector3, Vector3, float, Vector3> shape = Vector3.LerpUnclamped;
		internal float lookAhead = -1f;
		private Vector3 start;
		private Vector3 end;
		private bool started;

		internal Tweener(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Func<Vector3, Vector3> endOf)
		{
			this.target = target;
			this.duration = duration;
			this.getter = getter;
			this.setter = setter;
			this.endOf = endOf;
		}

		internal void MakeFrom()
		{
			end = getter();
			start = endOf(end);
			started = true;
			Set(0f);
		}

		internal override void Rewind()
		{
			base.Rewind();
			if (started)
			{
				Set(0f);
			}
		}

		internal override void Apply(int loop, float u)
		{
			if (!started)
			{
				start = getter();
				end = endOf(start);
				started = true;
			}
			float e = DOTween.Evaluate(ease, u);
			Set(loopType == LoopType.Incremental ? loop + e : e);
		}

		private void Set(float p)
		{
			if (target is UnityEngine.Object obj && obj == null)
			{
				return;
			}
			Vector3 value = shape(start, end, p);
			setter(value);
			if (lookAhead >= 0f && target is Transform transform)
			{
				Vector3 direction = shape(start, end, p + Math.Max(lookAhead, 0.0001f)) - value;
				if (direction.sqrMagnitude > 0f)
				{
					transform.rotation = Quaternion.LookRotation(direction);
				}
			}
		}
	}

	public sealed class Sequence : Tween
	{
		private readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();
		private float last;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		public Sequence Append(Tween tween)
		{
			return Insert(duration, tween);
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence Insert(float atPosition, Tween tween)
		{
			DOTween.Remove(tween);
			tween.parent = this;
			if (tween.loops < 0)
			{
				tween.loops = 1;
			}
			children.Add(new KeyValuePair<float, Tween>(atPosition, tween));
			duration = Math.Max(duration, atPosition + tween.FullDuration);
			return this;
		}

		internal override void Rewind()
		{
			base.Rewind();
			for (int i = children.Count - 1; i >= 0; i--)
			{
				children[i].Value.Rewind();
			}
			last = 0f;
		}

		internal override void Apply(int loop, float u)
		{
			float p = DOTween.Evaluate(ease, u) * duration;
			if (p < last)
			{
				for (int i = children.Count - 1; i >= 0; i--)
				{
					children[i].Value.Rewind();
				}
			}
			last = p;
			foreach (KeyValuePair<float, Tween> child in children.ToArray())
			{
				if (p >= child.Key)
				{
					child.Value.Goto(Math.Min(p - child.Key, child.Value.FullDuration));
				}
			}
		}
	}
}
