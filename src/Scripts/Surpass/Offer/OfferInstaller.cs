using UnityEngine;
using Zenject;

namespace Survival.Interface.Game.Offer
{
    // Binds the offer scene's panels that ObritraChecker.Init injects besides ObritraInstaller's bindings
    // (ObritraInstaller binds the quest checkers, TimerChecker and MenuQuestContainer that PanelMenu.InitTimer takes).
    public class OfferInstaller : MonoInstaller<OfferInstaller>
    {
        [SerializeField] private RewardPanel _rewardPanel;
        [SerializeField] private GoToShop _goToShop;

        public override void InstallBindings()
        {
            Container.BindInstance(_rewardPanel);
            Container.BindInstance(_goToShop);
        }
    }
}
