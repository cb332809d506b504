using UnityEngine;

namespace Survival.Obritra
{
	// Keeps the log of the player's actions that the quests are checked against
	public class AtomicActionChecker : MonoBehaviour
	{
		public static AtomicActionChecker Instance;

		// True from the game's start (SceneLoadManager) to the exit to the menu: loading and new-game kits are not logged
		public static bool GameActive;

		public AtomicActionsLog Log
		{
			get { return ParseObjects.instance.ActionsLog; }
		}

		private void Awake()
		{
			Instance = this;
		}

		public static void AddAction(AtomicAction action)
		{
			if (!GameActive || SaveController.CurrentSlot < 0 || SaveController.CurrentSlot > 2)
				return;

			ParseObjects.instance.ActionsLog.AtomicActionsSlot[SaveController.CurrentSlot].Add(action);

			if (action is AtomicExit)
				GameActive = false;
		}

		public void ClearLog(int slot)
		{
			Log.AtomicActionsSlot[slot].Clear();
			SaveLog();
		}

		public void SaveLog()
		{
			ParseObjects.instance.ActionsLog = Log;
		}
	}
}
