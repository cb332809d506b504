// Stand-in for Unity's PlayerPrefs: kept in playerprefs.json under Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
		};
		static Store store;
		static string storePath;

		static Store Current
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (store == null || path != storePath)
				{
					storePath = path;
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : new Store();
				}
				return store;
			}
		}

		static void Write()
		{
			File.WriteAllText(storePath, JsonSerializer.Serialize(store, options));
		}

		internal static void Drop()
		{
			store = null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Current.ints.TryGetValue(key, out int v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Current.ints[key] = value;
			Current.floats.Remove(key);
			Current.strings.Remove(key);
			// Every setter rewrites the whole file at once, so Save adds nothing; Unity by default
			// writes preferences to disk only on Save or when the application quits.
			Write();
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Current.floats.TryGetValue(key, out float v) ? v : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Current.floats[key] = value;
			Current.ints.Remove(key);
			Current.strings.Remove(key);
			Write();
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Current.strings.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Current.strings[key] = value;
			Current.ints.Remove(key);
			Current.floats.Remove(key);
			Write();
		}

		public static bool HasKey(string key)
		{
			return Current.ints.ContainsKey(key) || Current.floats.ContainsKey(key) || Current.strings.ContainsKey(key);
		}

		public static void Save()
		{
			Write();
		}
	}
}
