// Stand-in for Unity's Animator: keeps parameters and the played state, no animation; clip events come from the host (AddEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		static readonly Dictionary<string, List<(float delay, string method)>> events = new Dictionary<string, List<(float, string)>>();

		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		readonly List<(float time, string method)> pending = new List<(float, string)>();
		string state = "";
		float stateStart;

		public float speed = 1f;
		public bool applyRootMotion;

		public Vector3 deltaPosition
		{
			get { return Vector3.zero; }
		}

		// Non-Unity: the clips' events, told by the host's scene entries. When the state `name` is played, or the bool or
		// float `name` is set to a new non-zero value, `methodName` is sent to the Animator's GameObject
		// `delay` seconds later.
		public static void AddEvent(string name, float delay, string methodName)
		{
			if (!events.TryGetValue(name, out var list))
			{
				events[name] = list = new List<(float, string)>();
			}
			list.Add((delay, methodName));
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
			if (events.TryGetValue(name, out var list))
			{
				foreach (var e in list)
				{
					pending.Add((Time.time + e.delay, e.method));
				}
			}
		}

		void Update()
		{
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
