using UnityEngine;

namespace Survival.Interface.Game.Die
{
	// Shown when the player dies; its buttons (resurrect by video, move to bed) call SaveManager. The game stands still while it
	// is shown, so that hunger or drowning do not kill the player again.
	public class PanelDie : MonoBehaviour
	{
		public void Init()
		{
			Events.instance.AddListener<EventPlayerDie>(PlayerDieListener);
		}

		void OnDestroy()
		{
			Events.instance.RemoveListener<EventPlayerDie>(PlayerDieListener);
			// gone with the island while shown: the next scene's time runs
			if (gameObject.activeSelf)
				Time.timeScale = 1f;
		}

		void PlayerDieListener(EventPlayerDie arg)
		{
			Show();
		}

		public void Show()
		{
			Time.timeScale = 0f;
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			Time.timeScale = 1f;
			gameObject.SetActive(false);
		}
	}
}
