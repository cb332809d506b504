// Replacement for Zenject's MonoInstaller: a scene component whose InstallBindings fills the scene's container.
using UnityEngine;

namespace Zenject
{
	public abstract class MonoInstaller : MonoBehaviour
	{
		protected DiContainer Container { get; private set; }

		public abstract void InstallBindings();

		internal void Install(DiContainer container)
		{
			Container = container;
			InstallBindings();
		}
	}

	public abstract class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived>
	{
	}
}
