using DG.Tweening;
using UnityEngine;

namespace Survival.Interface.Game.Tutorial
{
    // The text box of a quest tutorial with its "next" button, which moves that tutorial on.
    public class TutorialNextStepPanel : MonoBehaviour
    {
        private TutorialStage _stage;

        public void Show(Vector2 position, TutorialStage stage)
        {
            _stage = stage;
            gameObject.SetActive(true);
            GetComponent<RectTransform>().DOAnchorPos(position, 0.4f).SetUpdate(true).SetEase(Ease.InOutExpo).Play();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void BtnNextClick()
        {
            Hide();
            NextStep(_stage);
        }

        public static void NextStep(TutorialStage stage)
        {
            TutorialController controller = SceneTutorial.instance.tutorialController;
            switch (stage)
            {
                case TutorialStage.Apple:
                    controller.NextStepQuest();
                    break;
                case TutorialStage.Energy:
                    controller.NextStepEnergy();
                    break;
                case TutorialStage.Bonfire:
                    controller.NextStepBonFire();
                    break;
                case TutorialStage.Hunt:
                    controller.NextStepHunt();
                    break;
                case TutorialStage.Dino:
                    controller.NextStepDino();
                    break;
            }
        }
    }
}
