using Survival.Interface.Game.Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Building
{
    // Build mode: the chosen building item stands as a ghost in the world (BuildScript); Build puts it,
    // Rotate turns it, Remove takes back the building a tap picked, Hide leaves build mode. The build steps
    // of the tutorials move on here.
    public class PanelBuilding : MonoBehaviour
    {
        public BuildScript buildScript;
        public JoystickController joystick;
        public Text txtName;
        public Text txtCount;
        public Image imgIcon;

        private ItemTemplate item;

        public void Show(PlayerItemsTemplate itemTemplate)
        {
            item = itemTemplate.itemInfo;
            buildScript.StartBuild(item);
            joystick.isBuild = true;
            txtName.text = item.GetNameLocalization();
            imgIcon.sprite = item.GetIcon();
            UpdateCount();
            gameObject.SetActive(true);

            if (MyPlayer.instance.tutorial.isEnable && MyPlayer.instance.tutorial.TutorialStep == TutorialSteps.BuilderMode)
            {
                WorldEvents.TutorialNextStep();
            }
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

        public void BtnRemoveClick()
        {
            buildScript.Remove();
            UpdateCount();
        }

        public void BtnRotateClick()
        {
            buildScript.Rotate();
        }

        private void UpdateCount()
        {
            txtCount.text = MyPlayer.instance.items.GetItemCountByTemplateId(item.itemId).ToString();
        }
    }
}
