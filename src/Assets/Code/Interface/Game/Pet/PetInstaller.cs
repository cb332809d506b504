/*
 * Registers the scene's PetTimerChecker instance in the Zenject container so other components can
 * receive it by injection.
 */
using Zenject;

namespace Survival.Interface.Game.Pet
{
    public class PetInstaller : MonoInstaller<PetInstaller>
    {
        [UnityEngine.SerializeField]
        private PetTimerChecker _petTimerChecker;
        
		public override void InstallBindings()
        {
            Container.BindInstance(_petTimerChecker);
        }
    }
}
