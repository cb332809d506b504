// Engine stand-in's serialized-field work: Instantiate's copy with references remapped, and the filling of fields a scene file would set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		/// <summary>
		/// Nested plain serializable objects are copied or filled only to seven levels here (depths
		/// 0 to 6, one more per nested object), where Unity's serializer goes to ten.
		/// </summary>
		const int MaxDepth = 7;

		enum Kind { None, Value, Ref, Array, List, Plain }

		internal static Object Instantiate(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null)
			{
				return original.CloneAsset();
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			EngineLoop.Hold(() =>
			{
				List<Component> pairs = new List<Component>();
				GameObject copy = CloneTree(src, null, map, pairs);
				copy.name = src.name + "(Clone)";
				for (int i = 0; i < pairs.Count; i += 2)
				{
					CopyFields(pairs[i], pairs[i + 1], map, 0);
				}
				if (!Object.IsNull(parent))
				{
					copy.tr.SetParent(parent, false);
				}
				if (!place && Object.IsNull(parent))
				{
					copy.tr.localScale = src.tr.lossyScale;
					place = true;
					position = src.tr.position;
					rotation = src.tr.rotation;
				}
				if (place)
				{
					copy.tr.position = position;
					copy.tr.rotation = rotation;
				}
			}, false);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject dst = new GameObject(src.name, src.tr is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.isStatic = src.isStatic;
			dst.activeSelfValue = src.activeSelfValue;
			dst.tr.CopyLocal(src.tr);
			(dst.tr as RectTransform)?.CopyRect((RectTransform)src.tr);
			map[src] = dst;
			map[src.tr] = dst.tr;
			if (parent != null)
			{
				dst.tr.parentTransform = parent.tr;
				parent.tr.children.Add(dst.tr);
				dst.sceneData = parent.sceneData;
			}
			foreach (Component c in src.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b)
				{
					((Behaviour)clone).enabledValue = b.enabledValue;
				}
				dst.Attach(clone);
				EngineLoop.ComponentAdded(clone);
				map[c] = clone;
				pairs.Add(c);
				pairs.Add(clone);
			}
			foreach (Transform child in src.tr.children)
			{
				CloneTree(child.go, dst, map, pairs);
			}
			return dst;
		}

		static bool Core(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		static bool StandIn(Type t)
		{
			return t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
		}

		// Unity's rule (public or [SerializeField]; not static, readonly, const or [NonSerialized]); the stand-in's own components copy all their state.
		static bool Serialized(FieldInfo f, bool copying)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
			{
				return false;
			}
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true) || copying && StandIn(f.DeclaringType);
		}

		static bool Plain(Type t)
		{
			return t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t)
				&& !typeof(Object).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal));
		}

		static Type Element(Type t)
		{
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				return t.GetElementType();
			}
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		}

		static Kind KindOf(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t))
			{
				return Kind.None;
			}
			if (t.IsValueType || t == typeof(string))
			{
				return Kind.Value;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				return Kind.Ref;
			}
			Type e = Element(t);
			if (e != null)
			{
				return KindOf(e) == Kind.None || Element(e) != null ? Kind.None : t.IsArray ? Kind.Array : Kind.List;
			}
			return Plain(t) ? Kind.Plain : Kind.None;
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true)
				: RuntimeHelpers.GetUninitializedObject(t);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); !Core(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (Serialized(f, true) && TryCopy(f.GetValue(src), f.FieldType, map, depth, out object v))
					{
						f.SetValue(dst, v);
					}
				}
			}
		}

		static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = null;
			switch (KindOf(type))
			{
				case Kind.Value:
					result = value;
					return true;
				case Kind.Ref:
					Object o = value as Object;
					result = Object.IsNull(o) ? null : map.TryGetValue(o, out Object mapped) ? mapped : o;
					return true;
				case Kind.Array:
				case Kind.List:
					if (value != null)
					{
						Type e = Element(type);
						IList from = (IList)value;
						IList to = type.IsArray ? Array.CreateInstance(e, from.Count) : (IList)Activator.CreateInstance(type);
						for (int i = 0; i < from.Count; i++)
						{
							TryCopy(from[i], e, map, depth, out object item);
							if (type.IsArray)
							{
								to[i] = item;
							}
							else
							{
								to.Add(item);
							}
						}
						result = to;
					}
					return true;
				case Kind.Plain:
					if (depth >= MaxDepth)
					{
						return false;
					}
					if (value != null)
					{
						result = New(value.GetType());
						CopyFields(value, result, map, depth + 1);
					}
					return true;
			}
			return false;
		}

		internal static void Fill(List<Component> work)
		{
			Dictionary<Component, Component> createdBy = new Dictionary<Component, Component>(ReferenceEqualityComparer.Instance);
			for (int i = 0; i < work.Count; i++)
			{
				Component c = work[i];
				if (!c.destroyed && !(c is Transform))
				{
					FillFields(c, c, work, createdBy, new List<Object>(), 0);
				}
			}
		}

		static void FillFields(object target, Component owner, List<Component> work, Dictionary<Component, Component> createdBy, List<Object> usedHere, int depth)
		{
			for (Type t = target.GetType(); !Core(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!Serialized(f, false))
					{
						continue;
					}
					Type ft = f.FieldType;
					object v = f.GetValue(target);
					Kind kind = KindOf(ft);
					if (kind == Kind.Ref)
					{
						// A null reference field without [HideInInspector] gets whatever Make
						// returns, so after Fill it is often non-null; Unity's scene loader leaves
						// an unassigned reference null.
						if (Object.IsNull(v as Object) && !f.IsDefined(typeof(HideInInspector), true))
						{
							Object made = Make(ft, f.Name, owner, StandIn(t), work, createdBy, usedHere);
							if (made != null)
							{
								usedHere.Add(made);
								f.SetValue(target, made);
							}
						}
					}
					else if (v == null)
					{
						if (ft == typeof(string))
						{
							f.SetValue(target, "");
						}
						else if (kind == Kind.Array)
						{
							f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
						}
						else if (kind == Kind.List)
						{
							f.SetValue(target, Activator.CreateInstance(ft));
						}
						else if (kind == Kind.Plain && depth < MaxDepth)
						{
							object made = New(ft);
							f.SetValue(target, made);
							FillFields(made, owner, work, createdBy, usedHere, depth + 1);
						}
					}
					else if (kind == Kind.Plain && depth < MaxDepth && Plain(v.GetType()))
					{
						FillFields(v, owner, work, createdBy, usedHere, depth + 1);
					}
				}
			}
		}

		static Object Make(Type ft, string name, Component owner, bool standInField, List<Component> work, Dictionary<Component, Component> createdBy, List<Object> usedHere)
		{
			if (ft.IsAbstract || ft.IsInterface || Core(ft))
			{
				return null;
			}
			if (ft == typeof(GameObject))
			{
				return NewChild(name, owner, false);
			}
			if (ft == typeof(Transform) || ft == typeof(RectTransform))
			{
				return NewChild(name, owner, ft == typeof(RectTransform)).tr;
			}
			if (standInField)
			{
				return null;
			}
			if (!typeof(Component).IsAssignableFrom(ft))
			{
				try
				{
					Object art = (Object)Activator.CreateInstance(ft);
					art.name = name;
					return art;
				}
				catch (MissingMethodException)
				{
					return null;
				}
			}
			if (!StandIn(ft))
			{
				Object only = null;
				int count = 0;
				foreach (Object o in EngineLoop.FindLive(ft, false))
				{
					if (!usedHere.Contains(o))
					{
						only = o;
						if (++count > 1)
						{
							break;
						}
					}
				}
				if (count == 1)
				{
					return only;
				}
			}
			// The walk goes from owner up through createdBy. A field whose type is its own class
			// therefore reuses the owner instead of making another child each round.
			for (Component c = owner; c != null; createdBy.TryGetValue(c, out c))
			{
				if (ft.IsInstanceOfType(c))
				{
					return c;
				}
			}
			if (work.Count > 50000)
			{
				Debug.LogError("SceneManager.Fill: too many objects made; " + ft.Name + " " + name + " left null");
				return null;
			}
			GameObject child = NewChild(name, owner, ft.Namespace == "UnityEngine.UI");
			Component made = child.AddComponent(ft);
			foreach (Component c in child.components)
			{
				if (!(c is Transform))
				{
					createdBy[c] = owner;
					work.Add(c);
				}
			}
			return made;
		}

		static GameObject NewChild(string name, Component owner, bool rect)
		{
			bool useRect = rect || owner.go.tr is RectTransform;
			GameObject g = new GameObject(name, useRect ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			g.tr.SetParent(owner.go.tr, false);
			return g;
		}
	}
}
