// Stand-in for Unity's GameObject: active state, tag, layer, components and their look-ups, SendMessage; assets for the host.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal SceneData sceneData;
		internal bool isAsset;
		internal bool activeSelfValue = true;

		/// <summary>
		/// Any string is kept and matched here, also by FindGameObjectsWithTag, where Unity throws
		/// for a tag that is not defined.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// A plain field that keeps any int, where Unity's setter refuses layers outside 0 to 31.
		/// </summary>
		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object", false, Type.EmptyTypes)
		{
		}

		public GameObject(string name) : this(name, false, Type.EmptyTypes)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false, components)
		{
		}

		GameObject(string name, bool asset, Type[] types)
		{
			SetName(name);
			isAsset = asset;
			tr = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			tr.go = this;
			components.Add(tr);
			EngineLoop.Created(this);
			foreach (Type t in types)
			{
				if (t != typeof(Transform) && t != typeof(RectTransform))
				{
					AddComponent(t);
				}
			}
		}

		// Non-Unity: a prefab asset for the host (not in any scene, gets no messages; Instantiate makes live copies).
		public static GameObject CreatePrefab(string name, params Type[] components)
		{
			return new GameObject(name, true, components);
		}

		public Transform transform
		{
			get { return tr; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		internal bool ActiveChain
		{
			get { return activeSelfValue && (tr.parentTransform == null || tr.parentTransform.go.ActiveChain); }
		}

		public bool activeInHierarchy
		{
			get { return !isAsset && !destroyed && ActiveChain; }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue)
			{
				return;
			}
			bool before = activeInHierarchy;
			activeSelfValue = value;
			if (activeInHierarchy != before)
			{
				EngineLoop.ActiveChanged(this, !before);
			}
		}

		public static GameObject[] FindGameObjectsWithTag(string value)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (Object o in EngineLoop.FindLive(typeof(GameObject), true))
			{
				if (((GameObject)o).tag == value)
				{
					found.Add((GameObject)o);
				}
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
			{
				return tr;
			}
			if (type == typeof(RectTransform))
			{
				return tr as RectTransform ?? tr.ReplaceWithRect();
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (need != null && GetComponent(need) == null)
					{
						AddComponent(need);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineLoop.ComponentAdded(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == type || c.GetType().FullName == type)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t)
				{
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			if (includeInactive || ActiveChain)
			{
				Collect(this, includeInactive, found);
			}
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			foreach (Component c in go.components)
			{
				if (c is T t)
				{
					found.Add(t);
				}
			}
			foreach (Transform child in go.tr.children)
			{
				if (includeInactive || child.go.activeSelfValue)
				{
					Collect(child.go, includeInactive, found);
				}
			}
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					MethodInfo m = Messages.Find(c.GetType(), methodName, 1) ?? Messages.Find(c.GetType(), methodName, 0);
					if (m != null && !c.destroyed)
					{
						received = true;
						Messages.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
