/*
 * One row of a quest admin list: Name drives the label, Complete drives the toggle, and toggling
 * edits the current save slot's quest lists. Turning it on marks every action in the quest's start
 * and complete conditions as checked, adds the quest to Started if absent and to Completed;
 * turning it off removes it from Completed. Matching is by name through ObritraNameComparer.
 */
using System.Linq;
using Survival.Obritra;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PanelAdminQuestPrefab : MonoBehaviour
{
	public Text QuestNameText;
	public Toggle QuestToggle;
	public StringReactiveProperty Name;
	public BoolReactiveProperty Complete;
	public global::Survival.Obritra.Obritra Obritra;

	void Awake()
	{
		Name = new StringReactiveProperty();
		Name.SubscribeToText(QuestNameText);

		Complete = new BoolReactiveProperty();
		// Setting Complete from outside moves the toggle, which runs the handler below and so also
		// edits the save-slot lists.
		Complete.Subscribe(x => { QuestToggle.isOn = x; });

		QuestToggle.OnValueChangedAsObservable().Subscribe(x =>
		{
			Complete.Value = x;
			if (x)
			{
				if (!ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].ToList().Contains(Obritra, new ObritraNameComparer()))
				{
					foreach (var condition in Obritra.Completes)
					{
						foreach (var action in condition.Actions)
						{
							action.Check = true;
						}
					}
					foreach (var condition in Obritra.Starts)
					{
						foreach (var action in condition.Actions)
						{
							action.Check = true;
						}
					}
					if (!ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].Contains(Obritra, new ObritraNameComparer()))
						ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].Add(Obritra);
					ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].Add(Obritra);
				}
			}
			else
			{
				if (ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].ToList().Contains(Obritra, new ObritraNameComparer()))
				{
					// Looked up by name because the stored entry may be a different instance than
					// this row's Obritra.
					Obritra obritra = ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].ToList().Find(y => y.Name == Obritra.Name);
					ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].Remove(obritra);
				}
			}
		});
	}

	void Update()
	{

	}
}
