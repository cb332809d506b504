// Stand-in for Unity's Animator: keeps parameters and the played state, no animation; its clips' events and root motion come
// from the host (AddEvent, AddRootMotion), as the animator controller asset would hold them; a copy keeps them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		struct ClipEvent
		{
			public string name;
			public float delay;
			public string method;
		}

		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		readonly List<(float time, string method)> pending = new List<(float, string)>();
		List<ClipEvent> events = new List<ClipEvent>();
		string rootMotionParameter;
		float rootMotionSpeed;
		string state = "";
		float stateStart;

		public float speed = 1f;
		public bool applyRootMotion;

		// Non-Unity: the locomotion clip's root motion this frame, forward at the speed AddRootMotion gave, as far as the
		// state's parameter (0..1) blends it in.
		public Vector3 deltaPosition
		{
			get
			{
				float blend = rootMotionParameter == null ? 0f : Mathf.Clamp01(GetFloat(rootMotionParameter));
				return transform.forward * (blend * rootMotionSpeed * speed * Time.deltaTime);
			}
		}

		// Non-Unity: the clips' events, told by the host's scene entries. When the state `name` is played, or the bool or
		// float `name` is set to a new non-zero value, `methodName` is sent to the Animator's GameObject
		// `delay` seconds later.
		public void AddEvent(string name, float delay, string methodName)
		{
			events.Add(new ClipEvent { name = name, delay = delay, method = methodName });
		}

		// Non-Unity: the locomotion clip moves the root forward at `metersPerSecond` when `parameter` is 1.
		public void AddRootMotion(string parameter, float metersPerSecond)
		{
			rootMotionParameter = parameter;
			rootMotionSpeed = metersPerSecond;
		}

		public float GetFloat(string name)
		{
			return parameters.TryGetValue(name, out float value) ? value : 0f;
		}

		public bool GetBool(string name)
		{
			return GetFloat(name) != 0f;
		}

		public void SetFloat(string name, float value)
		{
			Set(name, value);
		}

		public void SetFloat(string name, float value, float dampTime, float deltaTime)
		{
			float current = GetFloat(name);
			parameters[name] = dampTime > 0f ? current + (value - current) * Math.Min(1f, deltaTime / dampTime) : value;
		}

		public void SetBool(string name, bool value)
		{
			Set(name, value ? 1f : 0f);
		}

		public void Play(string stateName)
		{
			state = stateName;
			stateStart = Time.time;
			Fire(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state, (Time.time - stateStart) * speed);
		}

		// Nothing blends here, so no state or clip is ever next.
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return default(AnimatorStateInfo);
		}

		public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex)
		{
			return new AnimatorClipInfo[0];
		}

		void Set(string name, float value)
		{
			if (GetFloat(name) != value)
			{
				parameters[name] = value;
				if (value != 0f)
				{
					Fire(name);
				}
			}
		}

		void Fire(string name)
		{
			foreach (ClipEvent e in events)
			{
				if (e.name == name)
				{
					pending.Add((Time.time + e.delay, e.method));
				}
			}
		}

		// As Unity's animation update: the clips' due events, then OnAnimatorMove for the scripts beside the Animator.
		void Update()
		{
			gameObject.SendMessage("OnAnimatorMove", null, SendMessageOptions.DontRequireReceiver);
			if (pending.Count == 0)
			{
				return;
			}
			List<string> due = new List<string>();
			pending.RemoveAll(p =>
			{
				if (p.time > Time.time)
				{
					return false;
				}
				due.Add(p.method);
				return true;
			});
			foreach (string method in due)
			{
				gameObject.SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
			}
		}

		void OnDisable()
		{
			pending.Clear();
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string name;

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			this.name = name;
			this.normalizedTime = normalizedTime;
		}

		public float normalizedTime { get; }

		public bool IsName(string name)
		{
			return this.name != null && this.name == name;
		}
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}
}
