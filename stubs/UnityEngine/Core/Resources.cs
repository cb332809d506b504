// Stand-in for Unity's Resources and TextAsset: what the host registered, text files under <output>/Resources, else blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

		// Non-Unity: the host's assets (prefabs made with GameObject.CreatePrefab, sprites...) under their Resources path.
		public static void Register(string path, Object asset)
		{
			registered[path] = asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		// Untyped loads (the game's prefab searches) answer only registered assets and files, null otherwise.
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (registered.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset))
			{
				return asset;
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes" })
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file))
					{
						return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
					}
				}
			}
			if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset) || systemTypeInstance.IsAbstract)
			{
				return null;
			}
			// For a missing asset of a concrete type, a blank one is made and kept per path and
			// type, so later loads return that same object; Unity's Load returns null instead.
			if (!placeholders.TryGetValue((path, systemTypeInstance), out asset))
			{
				string name = Path.GetFileName(path);
				asset = systemTypeInstance == typeof(GameObject) ? GameObject.CreatePrefab(name) : (Object)Activator.CreateInstance(systemTypeInstance);
				asset.name = name;
				placeholders[(path, systemTypeInstance)] = asset;
			}
			return asset;
		}

		/// <summary>
		/// Done at once and frees nothing; Unity's unload runs over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true, progress = 1f };
		}

		internal static void DropPlaceholders()
		{
			placeholders.Clear();
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text)
		{
			content = text ?? "";
		}

		public string text
		{
			get { return content; }
		}
	}
}
