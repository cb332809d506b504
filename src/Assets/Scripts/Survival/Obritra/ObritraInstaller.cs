/*
 * Zenject installer that registers six serialized scene references as instances in the container,
 * so objects the container builds can have them injected by type. Each reference comes from a
 * SerializeField set in the inspector.
 */
using UnityEngine;
using Zenject;

namespace Survival.Obritra
{
    public class ObritraInstaller : MonoInstaller<ObritraInstaller>
    {
        [SerializeField] private ObritraChecker _obritraChecker;
        [SerializeField] private AtomicActionChecker _atomicChecker;
        [SerializeField] private QuestInfoPanel _questInfoPanel;
        [SerializeField] private PanelQuest _panelQuest;
        [SerializeField] private Timer.TimerChecker _timerChecker;
        [SerializeField] private MenuQuestContainer _menuQuestContainer;

        public override void InstallBindings()
        {
            Container.BindInstance(_obritraChecker);
            Container.BindInstance(_atomicChecker);
            Container.BindInstance(_questInfoPanel);
            Container.BindInstance(_panelQuest);
            Container.BindInstance(_timerChecker);
            Container.BindInstance(_menuQuestContainer);
        }
    }
}
