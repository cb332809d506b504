/*
 * Main menu controller. Start logs launch analytics, starts pulsing arrow animations and calls
 * Show. Show runs again on each EventUILoaded once Init has subscribed to it. Show sets the
 * Continue and Load buttons from the current save slots, then returns to the mode picker (normal
 * or pixel). Picking pixel mode needs Balance.pixelMod, otherwise the purchase offer opens.
 * NewGame and Load set flags and the slot, and StartGame moves to the island scene through a
 * loader scene. Zenject injects the timer and the quest container, which is hidden as soon as it
 * is injected.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Survival.Obritra;
using Survival.Timer;
using GFM.GDPR;

namespace Survival.Interface.Menu
{
    public class PanelMenu : MonoBehaviour
    {

        [SerializeField]
        private SaveManager _saveManager;

        [SerializeField]
        private GameObject NormalType;
        [SerializeField]
        private GameObject PixelType;
        [SerializeField]
        private GameObject SelectType;
        [SerializeField]
        private Transform LeftArrow;
        [SerializeField]
        private Image LeftArrowImage;
        [SerializeField]
        private Transform RightArrow;
        [SerializeField]
        private Image RightArrowImage;

        [SerializeField]
        private GameObject PixelLogo;
        [SerializeField]
        private GameObject NormalLogo;
        [SerializeField]
        private GameObject PixelOffer;

        public PanelNewGame panelNewGame;
        public PanelLoad panelLoad;

        [SerializeField]
        private Button btnNormalContinue;
        [SerializeField]
        private Text textNormalContinue;
        [SerializeField]
        private Button btnPixelContinue;
        [SerializeField]
        private Text textPixelContinue;
        public Button btnNormalLoad;
        public Button btnPixelLoad;
        public Button btnNormalOtherApp;
        public Button btnPixelOtherApp;

        [SerializeField]
        private GameObject PRIVACY_POLICY;

        private TimerChecker _timerChecker;
        private MenuQuestContainer _menuQuestContainer;

        void Start()
        {
            Analytics.LaunchApp();
            Analytics.FirstLaunchBegin();

            // Both arrows scale to 1.2 and fade in and back forever with yoyo loops; the right
            // arrow starts 0.8 s later so the two pulse out of step.
            LeftArrow.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 1.5f).SetLoops(-1, LoopType.Yoyo);
            LeftArrowImage.DOFade(1f, 1.5f).SetLoops(-1, LoopType.Yoyo);

            RightArrow.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 1.5f).SetLoops(-1, LoopType.Yoyo).SetDelay(0.8f);
            RightArrowImage.DOFade(1f, 1.5f).SetLoops(-1, LoopType.Yoyo).SetDelay(0.8f);

            Show();
        }

        public void Init()
        {
            Events.instance.AddListener<EventUILoaded>(UILoadedListener);
        }

        [Zenject.Inject]
        public void InitTimer(TimerChecker timerChecker, MenuQuestContainer menuQuestContainer)
        {
            _timerChecker = timerChecker;
            _menuQuestContainer = menuQuestContainer;
            _menuQuestContainer.gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            Events.instance.RemoveListener<EventUILoaded>(UILoadedListener);
        }

        private void UILoadedListener(EventUILoaded arg)
        {
            Show();
        }

        public void Show()
        {
            gameObject.SetActive(true);

            // The && means LoadGameInMenu runs only when a normal or a pixel slot is set (not -1).
            // It loads SaveController.CurrentSlot, not a slot chosen by mode.
            bool loaded = (SaveController.CurrentNormalSlot != -1 || SaveController.CurrentPixelSlot != -1)
                && _saveManager.LoadGameInMenu(SaveController.CurrentSlot);

            if (loaded)
            {
                btnNormalLoad.interactable = true;
                btnPixelLoad.interactable = true;

                // Example: normal slot 2 and pixel slot -1 with a successful load leave normal
                // Continue enabled at full alpha and pixel Continue disabled at 0.5 alpha.
                if (SaveController.CurrentNormalSlot != -1)
                {
                    btnNormalContinue.interactable = true;
                    textNormalContinue.color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    btnNormalContinue.interactable = false;
                    textNormalContinue.color = new Color(1f, 1f, 1f, 0.5f);
                }


                if (SaveController.CurrentPixelSlot != -1)
                {
                    btnPixelContinue.interactable = true;
                    textPixelContinue.color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    btnPixelContinue.interactable = false;
                    textPixelContinue.color = new Color(1f, 1f, 1f, 0.5f);
                }
            }
            else
            {
                // With no save loaded, Load stays usable only on Google market builds, where
                // PanelLoadSlot can restore a save from the cloud.
                btnNormalLoad.interactable = BuildSettings.Market == TargetMarket.GOOGLE;
                btnPixelLoad.interactable = BuildSettings.Market == TargetMarket.GOOGLE;

                btnNormalContinue.interactable = false;
                textNormalContinue.color = new Color(1f, 1f, 1f, 0.5f);

                btnPixelContinue.interactable = false;
                textPixelContinue.color = new Color(1f, 1f, 1f, 0.5f);
            }

            btnNormalOtherApp.interactable = OtherAppManager.instance.enable;
            btnPixelOtherApp.interactable = OtherAppManager.instance.enable;
            MyPlayer.instance.inMenu = true;
            PromoHub.ShowBig();
            PromoHub.Show();
            // Show always ends at the mode picker, whatever mode was open before.
            ResetType();
        }

        public void Hide()
        {
            // The sub-panels are hidden first so their slots reset before the menu itself is
            // deactivated.
            panelLoad.Hide();
            panelNewGame.Hide();
            PromoHub.Hide();

            gameObject.SetActive(false);
        }

        public void StartGame()
        {
            // tutorialQuest is set on every start, including loads.
            MyPlayer.instance.tutorial.tutorialQuest = true;
            // The island scene name is stored in SceneLoader.NextScene, with QualityManager's
            // prefix added, before the scene named SceneLoader is loaded.
            SceneLoader.NextScene = "Island" + QualityManager.prefixScene;
            UnityEngine.SceneManagement.SceneManager.LoadScene("SceneLoader");
        }

        private void StartGameComplete()
        {
            MyPlayer.instance.inMenu = false;
            SceneController.instance.panelController.Show();
            SceneTutorial.instance.tutorialController.gameObject.SetActive(true);
        }

        public void NewGame()
        {
            SceneLoadManager.IsNewGame = true;
            StartGame();
        }

        public void Load(int slot, ref SaveLoad data)
        {
            // The mode comes from the save, not from the mode picked in the menu, so loading a
            // pixel save switches QualityManager to low quality.
            QualityManager.isLow = data.IsPixelMod;
            SaveController.CurrentSlot = slot;
            StartGame();
        }

        public void BthRateAppClick()
        {
            SceneOther.instance.panelRateUs.ShowPanel();
        }

        public void ResetType()
        {
            // The privacy policy button is shown only when Settings.InEU is true, and only on the
            // picker; both Choose methods hide it.
            PRIVACY_POLICY.SetActive(Settings.InEU);
            PixelLogo.SetActive(true);
            NormalLogo.SetActive(true);
            SelectType.SetActive(true);
            NormalType.SetActive(false);
            PixelType.SetActive(false);
        }

        public void ChooseNormalType()
        {
            QualityManager.isLow = false;
            PixelLogo.SetActive(false);
            SelectType.SetActive(false);
            NormalType.SetActive(true);
            PixelType.SetActive(false);
            PRIVACY_POLICY.SetActive(false);
        }

        public void ChoosePixelType()
        {
            // Without the purchase flag the mode does not change and only the offer window opens;
            // MenuOffer sets the flag after a purchase.
            if (Balance.pixelMod)
            {
                QualityManager.isLow = true;
                NormalLogo.SetActive(false);
                SelectType.SetActive(false);
                NormalType.SetActive(false);
                PixelType.SetActive(true);
                PRIVACY_POLICY.SetActive(false);
            }
            else
            {
                PixelOffer.SetActive(true);
            }
        }

        public void PRIVACYPOLICYOpen()
        {
            GDPRCanvas.instance.Show(true, () => { });
        }
    }
}
