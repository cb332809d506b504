/*
 * Holds the offer, reward and checker components, and publishes itself as Instance in Start, where
 * the reward and offer panels are initialized. On the UI-loaded event, the checker receives the
 * offer button and its indicator from SceneController and is activated. The reward panel, offer
 * panel and checker are then initialized, so the two panels can be initialized twice. Awake
 * subscribes through OnEnable.
 */
using UnityEngine;

namespace Survival.Interface.Game.Offer
{
    public class SceneOffer : MonoBehaviour
    {
        public PanelOfferBuy PanelOffer;
        public RewardPanel RewardPanel;
        public OfferChecker Checker;
        public RewardItemInfo RewardItemInfo;
        private OfferInstaller _installer;
        public static SceneOffer Instance;

        private void GetRef(EventUILoaded arg)
        {
            Checker.OfferIndicatorObject = SceneController.instance.OfferButtonIndicatorObject;
            Checker.OfferButtonObject = SceneController.instance.OfferButton.gameObject;
            Checker.gameObject.SetActive(true);
            RewardPanel.Init();
            PanelOffer.Init();
            Checker.Init();
        }

        void Start()
        {
            Instance = this;
            RewardPanel.Init();
            PanelOffer.Init();
        }

        void Awake()
        {
            OnEnable();
        }

        void OnEnable()
        {
            Events.instance.AddListener<EventUILoaded>(GetRef);
        }

        void OnDisable()
        {
            Events.instance.RemoveListener<EventUILoaded>(GetRef);
        }
    }
}
