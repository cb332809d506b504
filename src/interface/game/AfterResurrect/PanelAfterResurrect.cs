/*
 * Shows a panel after resurrection unless the player ticked "do not show"; hiding saves that
 * toggle under a PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.AfterResurrect
{
	public class PanelAfterResurrect : MonoBehaviour
	{
		public Toggle toggleNotShow;

		public void Show()
		{
			if (!PlayerPrefsX.GetBool("NotShowPanelAfterResurrect"))
			{
				gameObject.SetActive(true);
			}
		}

		public void Hide()
		{
			PlayerPrefsX.SetBool("NotShowPanelAfterResurrect", toggleNotShow.isOn);
			gameObject.SetActive(false);
		}
	}
}
