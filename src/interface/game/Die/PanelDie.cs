using UnityEngine;

namespace Survival.Interface.Game.Die
{
	// Shown when the player dies; its buttons (resurrect by video, move to bed) call SaveManager.
	public class PanelDie : MonoBehaviour
	{
		public void Init()
		{
			Events.instance.AddListener<EventPlayerDie>(PlayerDieListener);
		}

		void OnDestroy()
		{
			Events.instance.RemoveListener<EventPlayerDie>(PlayerDieListener);
		}

		void PlayerDieListener(EventPlayerDie arg)
		{
			Show();
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
