/*
 * Rebuilds the quest scroll from the save slot's quest lists each time it is enabled and on each
 * UpdateQuestScroll call. The apple quest reuses the template row so its tutorial can point at it.
 * Every other quest gets a clone with its own tap subscription, kept in _rows and destroyed at the
 * next rebuild. A tap opens the quest through ObritraChecker and may move the apple or energy
 * tutorial on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Survival.Interface.Game.Tutorial;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Obritra
{
	// The scroll of the current quests: started ones with their progress, completed ones to claim
	public class PanelQuest : MonoBehaviour
	{
		private const string AppleQuest = "quest_001";

		public MenuQuestContainer MenuQuestContainer;
		// The row of the apple quest, which its tutorial points at; the other rows are its copies
		public Transform AppleQuestBoxTransfom;

		/// <summary>
		/// Clones from the last rebuild; the template is not in this list, so it is only hidden,
		/// never destroyed.
		/// </summary>
		private readonly List<GameObject> _rows = new List<GameObject>();
		private Obritra _appleQuest;

		private void Awake()
		{
			// Subscribed once here; clones are subscribed when they are made.
			Tap(AppleQuestBoxTransfom).Subscribe(x => ShowQuest(_appleQuest));
		}

		private void OnEnable()
		{
			UpdateQuestScroll();
		}

		private static IObservable<UnityEngine.EventSystems.PointerEventData> Tap(Transform row)
		{
			var trigger = row.GetComponent<ObservablePointerClickTrigger>();
			if (trigger == null)
				trigger = row.gameObject.AddComponent<ObservablePointerClickTrigger>();

			return trigger.OnPointerClickAsObservable();
		}

		public void UpdateQuestScroll()
		{
			foreach (var row in _rows)
				Destroy(row);
			_rows.Clear();
			AppleQuestBoxTransfom.gameObject.SetActive(false);

			int slot = SaveController.CurrentSlot;
			if (slot < 0 || slot > 2 || ObritraChecker.Instance == null)
				return;

			var current = ParseObjects.instance.CurrentUserObritras;
			var completed = current.Completed[slot].Where(q => !q.Quest.Claimed).ToList();
			// Except compares by Name, so a started quest that is already completed is listed
			// once, after the unfinished ones; claimed quests never appear.
			foreach (var obritra in current.Started[slot].Except(completed).Concat(completed))
			{
				Transform row;
				if (obritra.Name == AppleQuest)
				{
					row = AppleQuestBoxTransfom;
					_appleQuest = obritra;
				}
				else
				{
					row = Instantiate(AppleQuestBoxTransfom, transform);
					row.name = "Quest_" + obritra.Name;
					// A copy, so each clone's lambda keeps its own quest.
					var rowObritra = obritra;
					Tap(row).Subscribe(x => ShowQuest(rowObritra));
					_rows.Add(row.gameObject);
				}

				row.gameObject.SetActive(true);
				var text = row.GetComponent<Text>();
				if (text == null)
					text = row.gameObject.AddComponent<Text>();

				// Completed quests show 100%; otherwise a fraction such as 0.456 rounds to 46%.
				float done = completed.Contains(obritra) ? 1f : ObritraChecker.Instance.ComputeCompletionPercentage(obritra);
				text.text = Localization.GetText(obritra.Name) + " " + Mathf.RoundToInt(done * 100f) + "%";
			}
		}

		private void ShowQuest(Obritra obritra)
		{
			ObritraChecker.Instance.ShowSelectedQuest(obritra);

			var tutorial = MyPlayer.instance.tutorial;
			if (tutorial.AppleQuestTutorialStep == AppleQuestTutorialStep.SelectQuestInfo ||
			    tutorial.AppleQuestTutorialStep == AppleQuestTutorialStep.PressQuestIcon)
				SceneTutorial.instance.tutorialController.NextStepQuest();
			else if (tutorial.EnergyQuestTutorialStep == EnergyQuestTutorialStep.OpenQuest)
				SceneTutorial.instance.tutorialController.NextStepEnergy();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
