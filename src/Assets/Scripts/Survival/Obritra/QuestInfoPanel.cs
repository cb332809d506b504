/*
 * Shows one quest, using the active slot's lists in ParseObjects and ObritraChecker's helpers.
 * Show sets the quest, builds every text and starts a one-second ticker for the timer on the main
 * thread, ignoring time scale; Hide disposes it. Claim, add-time and repeat go through
 * ObritraChecker and then redraw or close, and claiming or closing can move the apple quest
 * tutorial on.
 */
using System;
using System.Linq;
using System.Text;
using Survival.Interface.Game.Tutorial;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Obritra
{
	// The selected quest: what it asks, how far it is, its rewards; claim, more time and repeat
	public class QuestInfoPanel : MonoBehaviour
	{
		[SerializeField] private Text title;
		[SerializeField] private Text description;
		[SerializeField] private Text conditions;
		[SerializeField] private Text rewards;
		[SerializeField] private Text timer;
		[SerializeField] private Button claimButton;
		[SerializeField] private Button addTimeButton;
		[SerializeField] private Button repeatButton;
		[SerializeField] private Button closeButton;

		private Obritra _obritra;
		private readonly CompositeDisposable _timer = new CompositeDisposable();

		private void Awake()
		{
			claimButton.onClick.AddListener(Claim);
			addTimeButton.onClick.AddListener(() => Paid(ObritraChecker.Instance.AddTime));
			repeatButton.onClick.AddListener(() => Paid(ObritraChecker.Instance.AddRepeat));
			closeButton.onClick.AddListener(Close);
		}

		public void Show(Obritra obritra)
		{
			_obritra = obritra;
			gameObject.SetActive(true);
			UpdateInfo();

			// Clearing first drops the previous quest's ticker, so repeated Show calls never stack
			// intervals.
			_timer.Clear();
			Observable.Interval(TimeSpan.FromSeconds(1), Scheduler.MainThreadIgnoreTimeScale)
				.Subscribe(x => timer.text = ObritraChecker.Instance.ParseTimer(_obritra)).AddTo(_timer);
		}

		public void Hide()
		{
			_timer.Clear();
			gameObject.SetActive(false);
		}

		private void UpdateInfo()
		{
			int slot = SaveController.CurrentSlot;
			var current = ParseObjects.instance.CurrentUserObritras;
			// Contains uses Obritra.Equals, which matches by Name, so a config instance finds its
			// saved copy.
			bool started = current.Started[slot].Contains(_obritra);
			bool completed = current.Completed[slot].Contains(_obritra);

			title.text = Localization.GetText(_obritra.Name);
			description.text = _obritra.Quest.Properties == null ? string.Empty : Localization.GetText(_obritra.Quest.Properties.Description);
			timer.text = ObritraChecker.Instance.ParseTimer(_obritra);

			var lines = new StringBuilder();
			foreach (var action in _obritra.Completes.SelectMany(q => q.Actions))
			{
				StringBuilder whats = new StringBuilder(), froms = new StringBuilder(), withs = new StringBuilder();
				ObritraChecker.Instance.CheckSinglePlacer(action, whats, froms, withs);

				float sum = action.Amount;
				// Live progress is asked only for unchecked, non-button actions of a quest not
				// completed; otherwise sum stays at Amount and the line reads full.
				if (!action.Check && !completed && !(action is ButtonAction))
					ObritraChecker.Instance.PercentEntities(action, _obritra, out sum);

				lines.Append(Localization.GetText(action.Text)).Append(' ').Append(whats);
				if (froms.Length > 0)
					lines.Append(" (").Append(froms).Append(')');
				if (withs.Length > 0)
					lines.Append(" [").Append(withs).Append(']');
				// Progress is cut to whole numbers and capped: sum 7.6 of Amount 5 shows 5/5, and
				// sum 2.9 shows 2/5.
				lines.Append(' ').Append(Mathf.Min((int) sum, (int) action.Amount)).Append('/').Append((int) action.Amount).AppendLine();
			}
			conditions.text = lines.ToString();

			var items = new StringBuilder();
			foreach (var aftermath in _obritra.Aftermaths)
			{
				// Item names come from keys built as #GameIcon + name + Info, pets from # + name;
				// money shows its currency raw.
				foreach (var item in aftermath.Items)
					items.Append(Localization.GetText("#GameIcon" + item.name + "Info")).Append(" x").Append(item.amount).AppendLine();
				foreach (var money in aftermath.Money)
					items.Append(money.currency).Append(" x").Append(money.amount).AppendLine();
				foreach (var pet in aftermath.Pet)
					items.Append(Localization.GetText("#" + pet.name)).AppendLine();
			}
			rewards.text = items.ToString();

			var properties = _obritra.Properties;
			// Claim needs a completed, unclaimed quest; more time needs a started quest with a
			// priced timer; repeat needs a started or completed quest with priced repeats.
			claimButton.interactable = completed && !_obritra.Quest.Claimed;
			addTimeButton.interactable = started && properties.Timer != null && properties.Timer.Cost != null;
			repeatButton.interactable = (started || completed) && properties.Repeats != null && properties.Repeats.Cost != null;
		}

		private void Claim()
		{
			ObritraChecker.Instance.ClaimReward(_obritra);
			Hide();
			// Both the menu scroll and the checker's panel are refreshed, so the claimed quest
			// shows its new state in each.
			SceneQuest.Instance.MenuQuest.UpdateQuestScroll();
			ObritraChecker.Instance.Panel.UpdateQuestScroll();

			if (MyPlayer.instance.tutorial.AppleQuestTutorialStep == AppleQuestTutorialStep.ClaimReward)
				SceneTutorial.instance.tutorialController.NextStepQuest();
		}

		// Gold or crystal eggs: ObritraChecker checks the balance, or hides this panel and opens the shop
		private void Paid(Action<Obritra> action)
		{
			action(_obritra);
			// Only a panel still active is redrawn.
			if (gameObject.activeSelf)
				UpdateInfo();
		}

		private void Close()
		{
			Hide();

			// In the CloseQuest step, closing moves the apple tutorial on once, or twice for a
			// quest already completed.
			if (MyPlayer.instance.tutorial.AppleQuestTutorialStep == AppleQuestTutorialStep.CloseQuest)
			{
				SceneTutorial.instance.tutorialController.NextStepQuest();
				// a quest done before its tutorial came to wait for it: the completion that moves the tutorial on is past
				if (ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].Contains(_obritra))
					SceneTutorial.instance.tutorialController.NextStepQuest();
			}
		}
	}
}
