/*
 * Runs the main tabbed game menu (player, bag, craft, tasks, shop, map, settings, pet). It keeps
 * each tab's content panel and label in step with its toggle, plays a sound for the open tab, and
 * drives the tutorial by advancing steps and highlighting the tab or button the player must use
 * next. Other code opens it through ShowGroup, and a craft-place event also arrives through the
 * listener that Init registers. While the panel is active the global pause and full-menu flags are
 * set. Closing it may also show an interstitial ad.
 */
using Survival.Interface.Game.Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game
{
    public class PanelOption : MonoBehaviour
    {
        /// <summary>
        /// Indexed by OptionTabs value; toggleTextGroup and panelGroup are read at the same
        /// indices, so they must be at least as long as this array, though their entries may be
        /// null.
        /// </summary>
        public Toggle[] toggleGroup;
        public GameObject[] toggleTextGroup;
        public GameObject[] panelGroup;
        public GameObject CloseButton;

        /// <summary>
        /// Counts normal closes outside the tutorial. It resets only when an interstitial actually
        /// shows, so once it reaches 5 every later close tries again.
        /// </summary>
        int hideCounter = 0;

        /// <summary>
        /// Must be called before craft-place events can open the panel; OnDestroy removes the same
        /// listener.
        /// </summary>
        public void Init()
        {
            Events.instance.AddListener<EventOpenCraftPlace>(OpenCraftPlaceListener);
        }

        private void OnDestroy()
        {
            Events.instance.RemoveListener<EventOpenCraftPlace>(OpenCraftPlaceListener);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Show comes first so OnEnable sets the pause flags. The chosen toggle is then forced on,
        /// and panels, sounds and tutorial glows are refreshed from the toggle states.
        /// </summary>
        public void ShowGroup(OptionTabs tab)
        {
            Show();
            ToogleActive((int)tab);
            ToogleOnValueChanged();
        }

        /// <summary>
        /// While the core tutorial is running, the panel closes only at the CloseInventory1 step;
        /// at any other step this call leaves it open. Outside that tutorial it re-highlights the
        /// inventory (and craft) buttons for quests still in progress, advances quest steps that
        /// wait for the menu to close, and then counts the close toward an ad.
        /// </summary>
        public void Hide()
        {
            if (MyPlayer.instance.tutorial.isEnable)
            {
                if (MyPlayer.instance.tutorial.TutorialStep ==
                    TutorialSteps.CloseInventory1)
                {
                    SceneTutorial.instance.tutorialController.NextStep();
                    gameObject.SetActive(false);
                }
            }
            else
            {
                if (MyPlayer.instance.tutorial.EnergyQuestTutorialStep == EnergyQuestTutorialStep.Progress 
                    || MyPlayer.instance.tutorial.RopeQuestTutorialStep == RopeQuestTutorialStep.Progress
                    || MyPlayer.instance.tutorial.BonfireQuestTutorialStep == BonfireQuestTutorialStep.StartTask)
                {
                    SceneTutorial.instance.tutorialController.ResetStepValues();
                    SceneTutorial.instance.tutorialController.GlowEffect(SceneController.instance.tutorialObject.btnInventory.transform, GlowTarget.InventoryButton);
                    if (MyPlayer.instance.tutorial.RopeQuestTutorialStep == RopeQuestTutorialStep.Progress
                        || MyPlayer.instance.tutorial.BonfireQuestTutorialStep == BonfireQuestTutorialStep.StartTask)
                    {
                        SceneTutorial.instance.tutorialController.GlowEffect(SceneController.instance.CraftButtonTransform, GlowTarget.InventoryMenu);
                    }
                }
                if (MyPlayer.instance.tutorial.BonfireQuestTutorialStep ==
                    BonfireQuestTutorialStep.CloseInventory)
                {
                    SceneTutorial.instance.tutorialController.NextStepBonFire();
                }
                if (MyPlayer.instance.tutorial.HuntQuestTutorialStep ==
                    HuntQuestTutorialStep.CloseMenu)
                {
                    SceneTutorial.instance.tutorialController.NextStepHunt();
                }
                if (MyPlayer.instance.tutorial.DinoQuestTutorialStep ==
                    DinoQuestTutorialStep.CloseMenu)
                {
                    SceneTutorial.instance.tutorialController.NextStepDino();
                }
                gameObject.SetActive(false);
                hideCounter += 1;
                // Fifth close example: hideCounter goes 4 to 5, an interstitial is requested, and
                // the counter returns to 0 only if the ad was shown.
                if (hideCounter>=5)
                {
                    if (MyAppodeal.showInterstitial("Hide_Inventory"))
                    {
                        hideCounter = 0;
                    }
                }
                Resources.UnloadUnusedAssets();
            }
        }

        /// <summary>
        /// Closes without tutorial checks or the ad counter; OnDisable still clears the pause flags
        /// and plays the close sound.
        /// </summary>
        public void HideForce()
        {
            gameObject.SetActive(false);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            MApplication.pause = true;
            MApplication.fullMenu = true;
        }

        /// <summary>
        /// Runs on every deactivation path (Hide, HideForce, Close), so the pause and full-menu
        /// flags cannot stay set after the panel closes.
        /// </summary>
        private void OnDisable()
        {
            SceneOption.instance.panelCraft.ResetSelectType();
            MApplication.pause = false;
            MApplication.fullMenu = false;
            Resources.UnloadUnusedAssets();
            MenuSound.BagClose();
        }
        

        // Use this for initialization
        public void Start()
        {
            ToogleOnValueChanged();
            // Outside the core tutorial, the Task tab's EventTrigger is disabled so the tutorial
            // click handler below never fires.
            if (MyPlayer.instance.tutorial.tutorialQuest)
            {
                toggleGroup[(int)OptionTabs.Task].GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
            }
        }

        void OpenCraftPlaceListener(EventOpenCraftPlace arg)
        {
            SceneOption.instance.panelCraft.SetCraftPlace(arg.type);
            ShowGroup(OptionTabs.Craft);
        }

        /// <summary>
        /// The first loop shows only the panel and label of each toggle that is on and moves that
        /// toggle to the front. The second loop takes the first toggle that is on; if none is,
        /// selected stays 0 and tab 0's sound plays.
        /// </summary>
        public void ToogleOnValueChanged()
        {
            for (int i = 0; i < toggleGroup.Length; i++)
            {
                if (panelGroup[i] != null)
                {
                    panelGroup[i].SetActive(toggleGroup[i].isOn);
                }
                if (toggleTextGroup[i] != null)
                {
                    toggleTextGroup[i].SetActive(toggleGroup[i].isOn);
                }
                if (toggleGroup[i].isOn)
                {
                    toggleGroup[i].transform.SetAsLastSibling();
                }

            }

            int selected = 0;
            for (int i = 0; i < toggleGroup.Length; i++)
            {
                if (toggleGroup[i].isOn)
                {
                    selected = i;
                    // While a quest tutorial is in progress and the player is on the wrong tab,
                    // glow is put on the tab that quest needs: Bag for the energy quest, Craft for
                    // the rope and bonfire quests.
                    if (MyPlayer.instance.tutorial.EnergyQuestTutorialStep == EnergyQuestTutorialStep.Progress && i != (int)OptionTabs.Bag) // Инвентарь
                    {
                        SceneTutorial.instance.tutorialController.ResetStepValues();
                        SceneTutorial.instance.tutorialController.GlowEffect(toggleGroup[(int)OptionTabs.Bag].transform, GlowTarget.TabOptionSlot);

                    }
                    else if (MyPlayer.instance.tutorial.RopeQuestTutorialStep == RopeQuestTutorialStep.Progress && i != (int)OptionTabs.Craft) // Крафт
                    {
                        SceneTutorial.instance.tutorialController.ResetStepValues();
                        SceneTutorial.instance.tutorialController.GlowEffect(toggleGroup[(int)OptionTabs.Craft].transform, GlowTarget.TabOptionSlot);
                    }
                    else if (MyPlayer.instance.tutorial.BonfireQuestTutorialStep == BonfireQuestTutorialStep.StartTask && i != (int)OptionTabs.Craft) // Крафт
                    {
                        SceneTutorial.instance.tutorialController.ResetStepValues();
                        SceneTutorial.instance.tutorialController.GlowEffect(toggleGroup[(int)OptionTabs.Craft].transform, GlowTarget.TabOptionSlot);
                    }

                    break;
                }
            }

            switch ((OptionTabs)selected)
            {
                case OptionTabs.Player:
                    MenuSound.InventoryOpen();
                    break;
                case OptionTabs.Bag:
                    MenuSound.InventoryOpen();
                    break;
                case OptionTabs.Craft:
                    MenuSound.CraftOpen();
                    break;
                case OptionTabs.Task:
                    MenuSound.QuestsOpen();
                    break;
                case OptionTabs.Shop:
                    MenuSound.ShopOpen();
                    break;
                case OptionTabs.Map:
                    MenuSound.MapOpen();
                    break;
                case OptionTabs.Settings:
                    MenuSound.InventoryOpen();
                    break;
                case OptionTabs.Pet:
                    MenuSound.PetShopOpen();
                    break;
            }
        }

        /// <summary>
        /// These click handlers run only while tutorialQuest is false. Each advances the tutorial
        /// once, then disables its own EventTrigger so that later clicks do not advance it again.
        /// </summary>
        public void ToogleTaskClick()
        {
            if (!MyPlayer.instance.tutorial.tutorialQuest)
            {
                SceneTutorial.instance.tutorialController.NextStep();
                toggleGroup[(int)OptionTabs.Task].GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
            }
        }

        public void ToogleCraftClick()
        {
            if (!MyPlayer.instance.tutorial.tutorialQuest)
            {
                SceneTutorial.instance.tutorialController.NextStep();
                toggleGroup[(int)OptionTabs.Craft].GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
            }
        }

        public void TooglePetClick()
        {
            if (!MyPlayer.instance.tutorial.tutorialQuest)
            {
                SceneTutorial.instance.tutorialController.NextStep();
                toggleGroup[(int)OptionTabs.Pet].GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
            }
        }

        public void ToogleInventoryClick()
        {
            if (!MyPlayer.instance.tutorial.tutorialQuest)
            {
                SceneTutorial.instance.tutorialController.NextStep();
                toggleGroup[(int)OptionTabs.Bag].GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
            }
        }

        /// <summary>
        /// Advances only at the SwitchToWeaponCategiry step, so clicks at other steps do nothing.
        /// </summary>
        public void ToogleCraftWeaponClick()
        {
            if (!MyPlayer.instance.tutorial.tutorialQuest &&
                MyPlayer.instance.tutorial.TutorialStep == Tutorial.TutorialSteps.SwitchToWeaponCategiry)
            {
                SceneTutorial.instance.tutorialController.NextStep();
            }
        }

        /// <summary>
        /// Clears every toggle first so only one stays on. An id outside toggleGroup throws.
        /// </summary>
        public void ToogleActive(int id)
        {
            for (int i = 0; i < toggleGroup.Length; i++)
            {
                toggleGroup[i].isOn = false;
            }
            toggleGroup[id].isOn = true;
            toggleGroup[id].transform.SetAsLastSibling();
        }

        /// <summary>
        /// Leaves only the toggle at id interactable, along with its EventTrigger if it has one; an
        /// id outside the range disables all of them.
        /// </summary>
        public void SetEnable(int id)
        {
            for (int i = 0; i < toggleGroup.Length; i++)
            {
                bool isEnabled = i == id;
                toggleGroup[i].interactable = isEnabled;
                var eventTrigger = toggleGroup[i].GetComponent<UnityEngine.EventSystems.EventTrigger>();
                if (eventTrigger != null)
                {
                    eventTrigger.enabled = isEnabled;
                }
            }
        }

        public void SetEnable(bool enable)
        {
            for (int i = 0; i < toggleGroup.Length; i++)
            {
                bool isEnabled = enable;
                toggleGroup[i].interactable = isEnabled;
                var eventTrigger = toggleGroup[i].GetComponent<UnityEngine.EventSystems.EventTrigger>();
                if (eventTrigger != null)
                {
                    eventTrigger.enabled = isEnabled;
                }
            }
        }

        public void BtnShowLeaderboardUI()
        {
            if (MyPlayer.instance.tutorial.tutorialQuest)
            {
                GPGSLogin.ShowLeaderboardUI();
            }
        }

        public void BtnShowAchivmentUI()
        {
            if (MyPlayer.instance.tutorial.tutorialQuest)
            {
                GPGSLogin.ShowAchivmentUI();
            }
        }

        /// <summary>
        /// Returns null instead of throwing when id is out of range.
        /// </summary>
        public Transform GetToggleTransform(int id)
        {
            if (id < 0 || id >= toggleGroup.Length)
            {
                return null;
            }
            return toggleGroup[id].transform;
        }
    }
}
