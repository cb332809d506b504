using DG.Tweening;
using Survival.Interface.Game.Tutorial;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Survival.Obritra
{
	// The quest button of the game screen: its arrow opens the scroll of the current quests
	public class MenuQuestContainer : MonoBehaviour
	{
		public Transform OpenScrollTransform;
		public PanelQuest MainScroll;

		private Sequence _shake;

		private void Awake()
		{
			// The tutorial switches this tap on and off
			var trigger = OpenScrollTransform.GetComponent<ObservablePointerClickTrigger>();
			if (trigger == null)
				trigger = OpenScrollTransform.gameObject.AddComponent<ObservablePointerClickTrigger>();

			trigger.OnPointerClickAsObservable().Subscribe(x => OpenScrollClick());
		}

		private void OpenScrollClick()
		{
			bool open = !MainScroll.gameObject.activeSelf;
			MainScroll.gameObject.SetActive(open);
			if (!open)
				return;

			StopShake();

			var step = MyPlayer.instance.tutorial.AppleQuestTutorialStep;
			if (step == AppleQuestTutorialStep.PressQuestMenu || step == AppleQuestTutorialStep.PressArrow)
				SceneTutorial.instance.tutorialController.NextStepQuest();
		}

		// A quest started or ended: the open scroll shows it, a closed one shakes its arrow
		public void UpdateQuestScroll()
		{
			if (MainScroll.gameObject.activeInHierarchy)
				MainScroll.UpdateQuestScroll();
			else
				StartMenuShakeAnimation();
		}

		public void StartMenuShakeAnimation()
		{
			if (_shake != null)
				return;

			_shake = DOTween.Sequence();
			_shake.Append(OpenScrollTransform.DOPunchRotation(new Vector3(0f, 0f, 15f), 0.7f, 6, 5f))
				.AppendInterval(1.5f)
				.SetLoops(-1, LoopType.Restart)
				.SetUpdate(true);
		}

		private void StopShake()
		{
			if (_shake == null)
				return;

			_shake.Kill();
			_shake = null;
			OpenScrollTransform.localRotation = Quaternion.identity;
		}
	}
}
