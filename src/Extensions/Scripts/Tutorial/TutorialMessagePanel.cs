using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Tutorial
{
    // A tutorial message with an "ok" button; closing it moves on the main tutorial or the given quest tutorial.
    public class TutorialMessagePanel : MonoBehaviour
    {
        public Text MessageText;
        private TutorialStage? _stage;

        public void ShowMessage(string message, TutorialStage? stage = null)
        {
            _stage = stage;
            MessageText.text = message;
            gameObject.SetActive(true);
        }

        public void BtnOkClick()
        {
            gameObject.SetActive(false);
            if (_stage.HasValue)
            {
                TutorialNextStepPanel.NextStep(_stage.Value);
            }
            else
            {
                SceneTutorial.instance.tutorialController.NextStep();
            }
        }
    }
}
