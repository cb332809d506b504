/*
 * Hides its game object on Amazon builds; otherwise it listens for the Play Games login event from
 * Awake until OnDestroy removes the listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPGSBtn : MonoBehaviour {

	private void Awake()
	{
		if (BuildSettings.Market == TargetMarket.AMAZON)
			SetActive(false);
		else
			Events.instance.AddListener<EventGPGSLogin>(GPGSLoginListener);
	}

	private void OnDestroy()
	{
		Events.instance.RemoveListener<EventGPGSLogin>(GPGSLoginListener);
	}


	private void GPGSLoginListener(EventGPGSLogin arg)
	{
	}

	private void SetInteractable(bool value)
	{
		Button btn = GetComponent<Button>();
		if(btn != null)
			btn.interactable = value;
	}

	private void SetActive(bool value)
	{
		gameObject.SetActive(value);
	}
}
