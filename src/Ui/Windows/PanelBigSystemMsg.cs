/*
 * Shows a message panel whenever an EventBigSystemMsg arrives; Init must be called to subscribe,
 * and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBigSystemMsg : MonoBehaviour
{
	public Text textMsg;

	public void Init()
	{
		Events.instance.AddListener<EventBigSystemMsg>(SystemMsgListener);
	}

	void OnDestroy()
	{
		Events.instance.RemoveListener<EventBigSystemMsg>(SystemMsgListener);
	}

	void SystemMsgListener(EventBigSystemMsg arg)
	{
		Show(arg.msg);
	}

	public void Show(string msg)
	{
		if (textMsg != null)
		{
			textMsg.text = msg;
		}
		// Unity's overloaded null check, false once the component has been destroyed.
		if (this != null && gameObject != null)
		{
			gameObject.SetActive(true);
		}
	}

	public void Hide()
	{
		if (this != null && gameObject != null)
		{
			gameObject.SetActive(false);
		}
	}
}
