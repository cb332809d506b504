// Stand-in for Unity's coroutines, yield instructions and Invoke: run by EngineLoop's frames on the stand-in's clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float seconds;
		double until = -1;

		public WaitForSecondsRealtime(float time)
		{
			seconds = time;
		}

		public override bool keepWaiting
		{
			get
			{
				if (until < 0)
				{
					until = Time.unscaled + seconds;
				}
				if (Time.unscaled + 1e-6 < until)
				{
					return true;
				}
				until = -1;
				return false;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		public float progress { get; internal set; }

		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, FixedUpdate, Other }

		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, late;
		internal Wait wait;
		internal object waitingFor;
		internal int frame;
		internal double until;
	}

	internal static class Coroutines
	{
		sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string name;
			internal MethodInfo method;
			internal double due;
			internal float rate;
			internal bool cancelled;
		}

		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		internal static bool inEndOfFrame;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, root = routine };
			co.stack.Push(routine);
			running.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						co.done = true;
					}
					continue;
				}
				object yielded = top.Current;
				co.frame = Time.frameCount;
				co.late = inEndOfFrame;
				co.waitingFor = yielded;
				co.wait = Coroutine.Wait.Frame;
				if (yielded is WaitForSeconds w)
				{
					co.wait = Coroutine.Wait.Seconds;
					co.until = Time.scaled + w.seconds;
				}
				else if (yielded is WaitForEndOfFrame)
				{
					co.wait = Coroutine.Wait.EndOfFrame;
				}
				else if (yielded is WaitForFixedUpdate)
				{
					co.wait = Coroutine.Wait.FixedUpdate;
				}
				else if (yielded is Coroutine || yielded is AsyncOperation)
				{
					co.wait = Coroutine.Wait.Other;
				}
				else if (yielded is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			switch (co.wait)
			{
				case Coroutine.Wait.Seconds:
					return Time.scaled + 1e-6 >= co.until;
				case Coroutine.Wait.Other:
					return co.waitingFor is Coroutine c ? c.done : ((AsyncOperation)co.waitingFor).isDone;
				default:
					return Time.frameCount > co.frame;
			}
		}

		static void Run(Coroutine.Wait phase)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done)
				{
					continue;
				}
				if (Object.IsNull(co.owner) || !co.owner.go.activeInHierarchy)
				{
					co.done = true;
					continue;
				}
				bool due = phase == Coroutine.Wait.EndOfFrame
					? co.wait == phase && (Time.frameCount > co.frame || !co.late)
					: phase == Coroutine.Wait.FixedUpdate ? co.wait == phase && Ready(co)
					: co.wait != Coroutine.Wait.EndOfFrame && co.wait != Coroutine.Wait.FixedUpdate && Ready(co);
				if (due)
				{
					Advance(co);
				}
			}
			running.RemoveAll(c => c.done);
		}

		internal static void RunFixedUpdate()
		{
			Run(Coroutine.Wait.FixedUpdate);
		}

		internal static void RunUpdate()
		{
			Run(Coroutine.Wait.Frame);
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.cancelled || Object.IsNull(inv.owner))
				{
					inv.cancelled = true;
					continue;
				}
				if (Time.scaled + 1e-6 >= inv.due)
				{
					// A negative rate fires the invocation once. A rate of 0 fires it again on
					// every later frame, whereas Unity rejects a repeat rate that small.
					if (inv.rate < 0f)
					{
						inv.cancelled = true;
					}
					else
					{
						inv.due += inv.rate;
					}
					Messages.Call(inv.owner, inv.method, null);
				}
			}
			invokes.RemoveAll(i => i.cancelled);
		}

		internal static void RunEndOfFrame()
		{
			inEndOfFrame = true;
			try
			{
				Run(Coroutine.Wait.EndOfFrame);
			}
			finally
			{
				inEndOfFrame = false;
			}
		}

		internal static void Stop(MonoBehaviour owner, object which)
		{
			foreach (Coroutine co in running)
			{
				if (ReferenceEquals(co.owner, owner) && (which == null || which == co || which == co.root))
				{
					co.done = true;
				}
			}
		}

		internal static void Invoke(MonoBehaviour owner, string name, float time, float rate)
		{
			MethodInfo m = Messages.Find(owner.GetType(), name, 0);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			invokes.Add(new Invocation { owner = owner, name = name, method = m, due = Time.scaled + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			foreach (Invocation inv in invokes)
			{
				if (ReferenceEquals(inv.owner, owner) && (name == null || inv.name == name))
				{
					inv.cancelled = true;
				}
			}
		}

		internal static void Clear()
		{
			running.Clear();
			invokes.Clear();
		}
	}
}
