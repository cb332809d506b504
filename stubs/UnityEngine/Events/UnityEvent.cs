// Stand-in for Unity's UnityEvent/UnityAction; not Unity: AddPersistentListener wires an inspector target that Instantiate remaps.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[Serializable]
		class PersistentCall
		{
			public Object target;
			public string methodName;
		}

		List<PersistentCall> persistentCalls = new List<PersistentCall>();

		public void AddPersistentListener(Object target, string methodName)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		}

		protected void InvokePersistent(object[] args)
		{
			foreach (PersistentCall call in persistentCalls.ToArray())
			{
				if (call.target == null)
				{
					continue;
				}
				MethodInfo method = null;
				foreach (MethodInfo m in call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
				{
					ParameterInfo[] p = m.GetParameters();
					// Methods are matched by name and by the event's argument only, preferring a
					// one-parameter overload, whereas Unity's persistent call also keeps the
					// parameter type and argument mode chosen in the inspector.
					if (m.Name == call.methodName && (p.Length == 0 || p.Length == 1 && args.Length == 1 && (args[0] == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(args[0]))))
					{
						if (method == null || p.Length == 1)
						{
							method = m;
						}
					}
				}
				if (method == null)
				{
					throw new MissingMethodException(call.target.GetType().Name, call.methodName);
				}
				method.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			InvokePersistent(Array.Empty<object>());
			foreach (UnityAction call in listeners.ToArray())
			{
				call();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			listeners.Remove(call);
		}

		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			foreach (UnityAction<T0> call in listeners.ToArray())
			{
				call(arg0);
			}
		}
	}
}
