// Non-Unity driver of the engine stand-in: a frame runs only when the host or a test calls Step; messages go by reflection as Unity sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>
		/// Every frame advances the clock by this same amount, where a Unity frame lasts as long as
		/// it actually took.
		/// </summary>
		public static float StepSeconds = 0.02f;

		public static event Action BeforeUpdate;
		public static event Action AfterUpdate;
		public static event Action AfterLateUpdate;
		public static event Action Resetting;
		// the app leaves the screen (the device's services, such as its notifications, take over)
		public static event Action Leaving;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> loopers = new List<Component>();
		static readonly List<Component> awaitingStart = new List<Component>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly List<Component> held = new List<Component>();
		static int holding;
		static int away;
		internal static bool inFrame;

		public static void Step()
		{
			inFrame = true;
			try
			{
				Time.Advance(StepSeconds);
				if (away > 0)
				{
					Away(--away > 0);
				}
				SceneManager.RunPending(true);
				RunStarts();
				// One FixedUpdate per frame whatever the step lengths; Unity runs as many fixed
				// steps as fit in the elapsed time, which can be zero or several.
				if (Time.timeScale > 0f)
				{
					Phase("FixedUpdate");
					Physics.Simulate(Time.fixedDeltaTime);
					Coroutines.RunFixedUpdate();
				}
				Hook(BeforeUpdate);
				Phase("Update");
				Coroutines.RunUpdate();
				Hook(AfterUpdate);
				Phase("LateUpdate");
				Hook(AfterLateUpdate);
				Coroutines.RunEndOfFrame();
				for (int i = 0; i < destroys.Count; i++)
				{
					if (destroys[i].Value <= Time.scaled + 1e-6)
					{
						Object o = destroys[i].Key;
						destroys.RemoveAt(i--);
						DestroyNow(o);
					}
				}
				SceneManager.RunPending(false);
				objects.RemoveAll(g => g.destroyed);
				loopers.RemoveAll(c => c.destroyed);
			}
			finally
			{
				inFrame = false;
			}
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / StepSeconds - 1e-4); n > 0; n--)
			{
				Step();
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && !go.isAsset)
				{
					DestroyTree(go, false);
				}
			}
			objects.Clear();
			loopers.Clear();
			awaitingStart.Clear();
			destroys.Clear();
			held.Clear();
			holding = 0;
			away = 0;
			Coroutines.Clear();
			SceneManager.ResetState();
			Time.ResetClock();
			PlayerPrefs.Drop();
			Resources.DropPlaceholders();
			Application.lastOpenedURL = null;
			Hook(Resetting);
		}

		// The app leaves the screen (Application.OpenURL): it loses focus and pauses at the next frame's start, and is back at the
		// start of the frame after.
		internal static void Leave()
		{
			away = 2;
		}

		static void Away(bool gone)
		{
			if (gone)
			{
				Broadcast("OnApplicationFocus", false);
				Broadcast("OnApplicationPause", true);
				Hook(Leaving);
			}
			else
			{
				Broadcast("OnApplicationPause", false);
				Broadcast("OnApplicationFocus", true);
			}
		}

		// The app is closed: it leaves the screen, then quits.
		public static void Quit()
		{
			Away(true);
			// Only the quit message is sent; Unity goes on to send OnDisable and OnDestroy to the
			// scene's objects as it shuts down.
			Broadcast("OnApplicationQuit");
		}

		static void Broadcast(string message, params object[] args)
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c.awoken && !c.destroyed && go.activeInHierarchy)
					{
						Messages.Send(c, message, args);
					}
				}
			}
		}

		static void Hook(Action hook)
		{
			if (hook == null)
			{
				return;
			}
			foreach (Action a in hook.GetInvocationList())
			{
				try
				{
					a();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		static void Phase(string message)
		{
			foreach (Component c in loopers.ToArray())
			{
				if (c.started && !c.destroyed && c.IsEnabled && c.go.activeInHierarchy)
				{
					Messages.Send(c, message);
				}
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 20 && awaitingStart.Count > 0; pass++)
			{
				bool any = false;
				foreach (Component c in awaitingStart.ToArray())
				{
					if (!c.started && !c.destroyed && c.awoken && c.IsEnabled && c.go.activeInHierarchy)
					{
						c.started = any = true;
						if (Messages.Send(c, "Start") is IEnumerator routine && c is MonoBehaviour mb)
						{
							mb.StartCoroutine(routine);
						}
					}
				}
				awaitingStart.RemoveAll(c => c.started || c.destroyed);
				if (!any)
				{
					break;
				}
			}
		}

		internal static void Created(GameObject go)
		{
			if (!go.isAsset)
			{
				go.sceneData = SceneManager.CreationScene;
				objects.Add(go);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (!c.go.isAsset && Messages.Loops(c.GetType()))
			{
				loopers.Add(c);
			}
			if (holding > 0)
			{
				held.Add(c);
			}
			else if (c.go.activeInHierarchy)
			{
				Wake(c);
			}
		}

		static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				if (Messages.Loops(c.GetType()))
				{
					awaitingStart.Add(c);
				}
				else
				{
					c.started = true;
				}
				Messages.Send(c, "Awake");
			}
			if (!c.destroyed && !c.enableSent && c.IsEnabled && c.go.activeInHierarchy)
			{
				c.enableSent = true;
				Messages.Send(c, "OnEnable");
			}
		}

		// Runs build with Awake/OnEnable held back (and fills the fields of what it added); the outermost hold then wakes all that was added, in order.
		internal static void Hold(Action build, bool fill)
		{
			int start = held.Count;
			holding++;
			try
			{
				build();
				if (fill)
				{
					Cloner.Fill(held.GetRange(start, held.Count - start));
				}
			}
			finally
			{
				holding--;
			}
			if (holding == 0)
			{
				Component[] added = held.ToArray();
				held.Clear();
				foreach (Component c in added)
				{
					if (!c.destroyed && c.go.activeInHierarchy)
					{
						Wake(c);
					}
				}
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (nowActive)
			{
				if (holding == 0)
				{
					Activate(go);
				}
			}
			else
			{
				Deactivate(go);
			}
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					return;
				}
				if (!c.destroyed)
				{
					Wake(c);
				}
			}
			foreach (Transform child in go.tr.children.ToArray())
			{
				if (child.go.activeSelfValue && go.activeInHierarchy)
				{
					Activate(child.go);
				}
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.enableSent)
				{
					c.enableSent = false;
					Messages.Send(c, "OnDisable");
				}
				if (c is MonoBehaviour mb)
				{
					Coroutines.Stop(mb, null);
				}
			}
			// every child, as Unity does: one that the parent's OnDisable switched off still leaves the active hierarchy now
			foreach (Transform child in go.tr.children.ToArray())
			{
				Deactivate(child.go);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (holding > 0 || !b.awoken || b.go == null || !b.go.activeInHierarchy)
			{
				return;
			}
			if (b.enabledValue && !b.enableSent)
			{
				b.enableSent = true;
				Messages.Send(b, "OnEnable");
			}
			else if (!b.enabledValue && b.enableSent)
			{
				b.enableSent = false;
				Messages.Send(b, "OnDisable");
			}
		}

		internal static void SetScene(GameObject go, SceneData scene, bool asset)
		{
			if (go.isAsset && !asset && !go.destroyed)
			{
				objects.Add(go);
				loopers.AddRange(go.components.FindAll(c => Messages.Loops(c.GetType())));
			}
			go.sceneData = asset ? null : scene;
			go.isAsset = asset;
			foreach (Transform child in go.tr.children)
			{
				SetScene(child.go, scene, asset);
			}
		}

		internal static IEnumerable<Object> FindLive(Type type, bool activeOnly)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.isAsset || activeOnly && !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					yield return go;
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c))
					{
						yield return c;
					}
				}
			}
		}

		internal static List<GameObject> Roots(SceneData scene)
		{
			return objects.FindAll(g => !g.destroyed && g.sceneData == scene && g.tr.parentTransform == null);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroys.Add(new KeyValuePair<Object, double>(obj, Time.scaled + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			if (obj is GameObject go)
			{
				DestroyTree(go, true);
				go.tr.parentTransform?.children.Remove(go.tr);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (obj is Component c)
			{
				if (c.enableSent)
				{
					c.enableSent = false;
					Messages.Send(c, "OnDisable");
				}
				if (c.awoken)
				{
					Messages.Send(c, "OnDestroy");
				}
				Kill(c);
				c.go.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void DestroyTree(GameObject root, bool send)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(root, all);
			if (send)
			{
				foreach (GameObject go in all)
				{
					foreach (Component c in go.components.ToArray())
					{
						if (c.enableSent)
						{
							c.enableSent = false;
							Messages.Send(c, "OnDisable");
						}
					}
				}
				foreach (GameObject go in all)
				{
					foreach (Component c in go.components.ToArray())
					{
						if (c.awoken && !c.destroyed)
						{
							Messages.Send(c, "OnDestroy");
						}
					}
				}
			}
			foreach (GameObject go in all)
			{
				foreach (Component c in go.components)
				{
					Kill(c);
				}
				go.destroyed = true;
			}
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.tr.children)
			{
				Collect(child.go, all);
			}
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				Coroutines.Stop(mb, null);
				Coroutines.CancelInvoke(mb, null);
			}
		}
	}

	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<Type, bool> loops = new Dictionary<Type, bool>();

		internal static MethodInfo Find(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == args)
					{
						found = m;
						break;
					}
				}
			}
			methods[(type, name, args)] = found;
			return found;
		}

		internal static bool Loops(Type type)
		{
			if (!loops.TryGetValue(type, out bool has))
			{
				has = Find(type, "Start", 0) != null || Find(type, "Update", 0) != null || Find(type, "LateUpdate", 0) != null || Find(type, "FixedUpdate", 0) != null;
				loops[type] = has;
			}
			return has;
		}

		internal static object Send(Component c, string name, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), name, args.Length);
			return m == null ? null : Call(c, m, args.Length == 0 ? null : args);
		}

		internal static object Call(Component target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}
	}
}
