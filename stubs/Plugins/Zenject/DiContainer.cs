// Replacement for Zenject's DiContainer: keeps bound instances by type and injects them into [Inject] members.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zenject
{
	public class DiContainer
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private readonly Dictionary<Type, object> _bindings = new Dictionary<Type, object>();

		/// <summary>
		/// Returns nothing, where Zenject returns a binder for further setup; binding the same type
		/// again replaces the earlier instance.
		/// </summary>
		public void BindInstance<T>(T instance)
		{
			_bindings[typeof(T)] = instance;
		}

		private object Resolve(Type type, string member)
		{
			if (_bindings.TryGetValue(type, out object found))
			{
				return found;
			}
			// A bound subtype also satisfies the request here, unlike Zenject, which matches only
			// the contract type given when binding.
			foreach (KeyValuePair<Type, object> binding in _bindings)
			{
				if (type.IsAssignableFrom(binding.Key))
				{
					return binding.Value;
				}
			}
			throw new InvalidOperationException("Zenject: nothing is bound to " + type.Name + " (needed by " + member + ")");
		}

		internal void Inject(object target)
		{
			List<Type> types = new List<Type>();
			for (Type type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				types.Insert(0, type);
			}
			foreach (Type type in types)
			{
				foreach (FieldInfo field in type.GetFields(Members))
				{
					if (field.IsDefined(typeof(InjectAttribute), false))
					{
						field.SetValue(target, Resolve(field.FieldType, type.Name + "." + field.Name));
					}
				}
			}
			foreach (Type type in types)
			{
				foreach (MethodInfo method in type.GetMethods(Members))
				{
					if (!method.IsDefined(typeof(InjectAttribute), false))
					{
						continue;
					}
					ParameterInfo[] parameters = method.GetParameters();
					object[] args = new object[parameters.Length];
					for (int i = 0; i < args.Length; i++)
					{
						args[i] = Resolve(parameters[i].ParameterType, type.Name + "." + method.Name);
					}
					method.Invoke(target, args);
				}
			}
		}
	}
}
