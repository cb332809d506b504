// Stand-in for Unity's SceneManager: scenes are build actions the host registers; loading runs one and fills serialized fields as a scene file would.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	internal sealed class SceneData
	{
		internal string name;
		internal bool loaded;
	}

	public struct Scene
	{
		readonly SceneData data;

		internal Scene(SceneData data)
		{
			this.data = data;
		}

		public string name
		{
			get { return data?.name; }
		}

		public bool isLoaded
		{
			get { return data != null && data.loaded; }
		}

		public GameObject[] GetRootGameObjects()
		{
			return data == null ? new GameObject[0] : EngineLoop.Roots(data).ToArray();
		}
	}

	public static class SceneManager
	{
		sealed class Request
		{
			internal string name;
			internal LoadSceneMode mode;
			internal AsyncOperation op;
			internal int frame;
		}

		static readonly Dictionary<string, Action> builds = new Dictionary<string, Action>();
		static readonly List<SceneData> loaded = new List<SceneData>();
		static readonly List<Request> requests = new List<Request>();
		static SceneData active, building;
		internal static readonly SceneData DontDestroy = new SceneData { name = "DontDestroyOnLoad", loaded = true };

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;

		// Non-Unity: the host names a scene and the action that creates its root objects.
		public static void Register(string sceneName, Action build)
		{
			builds[sceneName] = build;
		}

		// Non-Unity: fills the serialized fields of every component under root as loading a scene does (for prefabs the host builds).
		public static void Fill(GameObject root)
		{
			EngineLoop.Hold(() => Cloner.Fill(new List<Component>(root.GetComponentsInChildren<Component>(true))), false);
		}

		public static int sceneCount
		{
			get { return loaded.Count; }
		}

		public static Scene GetSceneAt(int index)
		{
			return new Scene(loaded[index]);
		}

		internal static SceneData CreationScene
		{
			get
			{
				if (building != null)
				{
					return building;
				}
				if (active == null)
				{
					active = new SceneData { name = "Untitled", loaded = true };
					loaded.Add(active);
				}
				return active;
			}
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			// Outside a frame the scene loads at once; Unity always finishes LoadScene in the next
			// frame.
			if (EngineLoop.inFrame)
			{
				requests.Add(new Request { name = sceneName, mode = mode });
			}
			else
			{
				Load(sceneName, mode);
			}
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!builds.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			requests.Add(new Request { name = sceneName, mode = mode, op = op, frame = Time.frameCount });
			return op;
		}

		internal static void RunPending(bool startOfFrame)
		{
			for (int i = 0; i < requests.Count; i++)
			{
				Request r = requests[i];
				bool async = r.op != null;
				if (async != startOfFrame || async && r.frame >= Time.frameCount)
				{
					continue;
				}
				if (r.op != null && !r.op.allowSceneActivation)
				{
					r.op.progress = 0.9f;
					continue;
				}
				requests.RemoveAt(i--);
				Load(r.name, r.mode);
				if (r.op != null)
				{
					r.op.progress = 1f;
					r.op.isDone = true;
				}
			}
		}

		static void Load(string sceneName, LoadSceneMode mode)
		{
			if (!builds.TryGetValue(sceneName, out Action build))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData old in loaded.ToArray())
				{
					foreach (GameObject root in EngineLoop.Roots(old))
					{
						EngineLoop.DestroyNow(root);
					}
					old.loaded = false;
					loaded.Remove(old);
					Raise(sceneUnloaded, new Scene(old), mode, false);
				}
				active = null;
			}
			SceneData data = new SceneData { name = sceneName, loaded = true };
			loaded.Add(data);
			active = active ?? data;
			EngineLoop.Hold(() =>
			{
				building = data;
				try
				{
					build();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				finally
				{
					building = null;
				}
			}, true);
			Raise(sceneLoaded, new Scene(data), mode, true);
		}

		static void Raise(Delegate handlers, Scene scene, LoadSceneMode mode, bool withMode)
		{
			if (handlers == null)
			{
				return;
			}
			foreach (Delegate d in handlers.GetInvocationList())
			{
				try
				{
					if (withMode)
					{
						((Action<Scene, LoadSceneMode>)d)(scene, mode);
					}
					else
					{
						((Action<Scene>)d)(scene);
					}
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		internal static void ResetState()
		{
			loaded.Clear();
			requests.Clear();
			active = building = null;
			sceneLoaded = null;
			sceneUnloaded = null;
		}
	}
}
