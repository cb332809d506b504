using Survival.Interface.Game.Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Building
{
    // Build mode: the chosen building item stands as a ghost in the world (BuildScript); Choose picks it from the bag,
    // Build puts it, Rotate turns it, Remove takes back the building a tap picked, Hide leaves build mode. The build steps
    // of the tutorials move on here.
    public class PanelBuilding : MonoBehaviour
    {
        public BuildScript buildScript;
        public JoystickController joystick;
        public Text txtName;
        public Text txtCount;
        public Image imgIcon;

        private ItemTemplate item;

        // the HUD's build button (bntbuild): build mode before a building is chosen
        public void Show()
        {
            joystick.isBuild = true;
            gameObject.SetActive(true);

            if (MyPlayer.instance.tutorial.isEnable && MyPlayer.instance.tutorial.TutorialStep == TutorialSteps.BuilderMode)
            {
                WorldEvents.TutorialNextStep();
            }
            if (MyPlayer.instance.tutorial.BonfireQuestTutorialStep == BonfireQuestTutorialStep.BuildMode)
            {
                SceneTutorial.instance.tutorialController.NextStepBonFire();
            }
        }

        public void Show(PlayerItemsTemplate itemTemplate)
        {
            item = itemTemplate.itemInfo;
            buildScript.StartBuild(item);
            txtName.text = item.GetNameLocalization();
            imgIcon.sprite = item.GetIcon();
            UpdateCount();
            Show();
            if (item.itemName == "Firecamp"
                && MyPlayer.instance.tutorial.BonfireQuestTutorialStep >= BonfireQuestTutorialStep.BuildMode
                && MyPlayer.instance.tutorial.BonfireQuestTutorialStep < BonfireQuestTutorialStep.FindPlace)
            {
                SceneTutorial.instance.tutorialController.SetBonfireStep(BonfireQuestTutorialStep.FindPlace);
            }
        }

        public void Hide()
        {
            bool wasShown = gameObject.activeSelf;
            joystick.isBuild = false;
            buildScript.StopBuild();
            item = null;
            gameObject.SetActive(false);
            if (!wasShown)
                return;

            if (MyPlayer.instance.tutorial.isEnable && MyPlayer.instance.tutorial.TutorialStep == TutorialSteps.ExitBuilderMode)
            {
                WorldEvents.TutorialNextStep();
            }
            if (MyPlayer.instance.tutorial.BonfireQuestTutorialStep == BonfireQuestTutorialStep.CloseBuildingMode)
            {
                SceneTutorial.instance.tutorialController.NextStepBonFire();
            }
        }

        public void BtnBuildClick()
        {
            if (item == null || !buildScript.Build())
                return;

            if (MyPlayer.instance.tutorial.BonfireQuestTutorialStep == BonfireQuestTutorialStep.FindPlace)
            {
                SceneTutorial.instance.tutorialController.NextStepBonFire();
            }
            // the next one of the same item, while the player has any; build mode stays until Hide
            if (MyPlayer.instance.items.GetItemCountByTemplateId(item.itemId) > 0)
            {
                buildScript.StartBuild(item);
            }
            UpdateCount();
        }

        // what to build: the bag on its buildings, whose Use brings the chosen one here
        public void BtnChooseClick()
        {
            SceneOption.instance.panelOption.ShowGroup(OptionTabs.Bag);
            SceneOption.instance.panelInventory.btnBuildingFilter.toggle.isOn = true;
            if (MyPlayer.instance.tutorial.BonfireQuestTutorialStep == BonfireQuestTutorialStep.BonfireMenu)
            {
                SceneTutorial.instance.tutorialController.NextStepBonFire();
            }
        }

        public void BtnRemoveClick()
        {
            buildScript.Remove();
            UpdateCount();
        }

        public void BtnRotateClick()
        {
            buildScript.Rotate();
        }

        // nothing chosen (Remove before a building is picked from the bag): no count to show
        private void UpdateCount()
        {
            if (item != null)
                txtCount.text = MyPlayer.instance.items.GetItemCountByTemplateId(item.itemId).ToString();
        }
    }
}
