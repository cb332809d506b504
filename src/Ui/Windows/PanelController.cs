/*
 * Shows or hides its own GameObject by toggling it active.
 */
using UnityEngine;

public class PanelController : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
