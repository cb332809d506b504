using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Survival.Interface.Game.Tutorial
{
    // The text box of a quest tutorial with its "next" button, which moves that tutorial on.
    public class TutorialNextStepPanel : MonoBehaviour
    {
        // the tutorials whose text the box shows: another one's text can take it while one waits, and the next button moves both on
        private readonly List<TutorialStage> _stages = new List<TutorialStage>();

        public void Show(Vector2 position, TutorialStage stage)
        {
            _stages.Remove(stage);
            _stages.Add(stage);
            gameObject.SetActive(true);
            GetComponent<RectTransform>().DOAnchorPos(position, 0.4f).SetUpdate(true).SetEase(Ease.InOutExpo).Play();
        }

        public void Hide()
        {
            _stages.Clear();
            gameObject.SetActive(false);
        }

        public void BtnNextClick()
        {
            TutorialStage[] stages = _stages.ToArray();
            Hide();
            foreach (TutorialStage stage in stages)
            {
                NextStep(stage);
            }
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
