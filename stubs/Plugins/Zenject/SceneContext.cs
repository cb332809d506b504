// Replacement for Zenject's SceneContext: Run (called by the game, or on Awake with autoRun) installs every MonoInstaller of the loaded scenes, then injects every MonoBehaviour in them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
	public class SceneContext : MonoBehaviour
	{
		private DiContainer _container;

		// The inspector's "Auto Run": the context runs as its scene wakes, over the scenes loaded by then.
		public bool autoRun;

		private void Awake()
		{
			if (autoRun)
			{
				Run();
			}
		}

		public void Run()
		{
			if (_container != null)
			{
				return;
			}
			_container = new DiContainer();
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				Scene scene = SceneManager.GetSceneAt(i);
				if (!scene.isLoaded)
				{
					continue;
				}
				foreach (GameObject root in scene.GetRootGameObjects())
				{
					behaviours.AddRange(root.GetComponentsInChildren<MonoBehaviour>(true));
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				// Installs every MonoInstaller found, where Zenject installs only the installers
				// listed on the context.
				if (behaviour is MonoInstaller installer)
				{
					installer.Install(_container);
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour != null)
				{
					_container.Inject(behaviour);
				}
			}
		}
	}
}
