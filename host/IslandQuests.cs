// The island's quest windows, as UI_Game's scene file holds them.
using Survival.Interface.Game;
using Survival.Obritra;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static partial class IslandScenes
	{
		// the HUD's quest button, whose arrow opens the scroll of the current quests; the Task tab's list of them, which the
		// quest checker refreshes; the selected quest's panel (its texts and buttons are filled as the scene file holds them)
		private static void BuildQuests(GameObject scene, PanelOption panelOption)
		{
			var menu = scene.GetComponent<SceneQuest>().MenuQuest = Child<MenuQuestContainer>(scene, "MenuQuest");
			menu.OpenScrollTransform = Child<Image>(menu.gameObject, "OpenScroll").transform;
			menu.MainScroll = QuestList(menu.gameObject, "QuestScroll", menu);
			var task = QuestList(panelOption.gameObject, "panelTask", menu);
			panelOption.panelGroup[(int)OptionTabs.Task] = task.gameObject;
			scene.GetComponentInChildren<ObritraChecker>().Panel = task;
			Set(scene.GetComponent<ObritraInstaller>(), "_panelQuest", task);
			Child<QuestInfoPanel>(scene, "QuestInfoPanel", false);
		}

		// a list of quests: a row made for each, and the apple quest's own row that its tutorial points at
		private static PanelQuest QuestList(GameObject parent, string name, MenuQuestContainer menu)
		{
			var list = Child<PanelQuest>(parent, name, false);
			list.MenuQuestContainer = menu;
			list.AppleQuestBoxTransfom = Child<Text>(list.gameObject, "AppleQuest", false).transform;
			return list;
		}
	}
}
