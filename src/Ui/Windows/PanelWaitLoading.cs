using UnityEngine;

// Covers the screen while an outside window (leaderboard, achievements, share) is being opened;
// goes away when the game gets the focus back, or after MAX_WAIT seconds.
public class PanelWaitLoading : MonoBehaviour
{
	private const float MAX_WAIT = 10f;

	private float time;

	public void Init()
	{
		Events.instance.AddListener<EventStartLoading>(StartLoadingListener);
	}

	void OnDestroy()
	{
		Events.instance.RemoveListener<EventStartLoading>(StartLoadingListener);
	}

	void StartLoadingListener(EventStartLoading arg)
	{
		Show();
	}

	public void Show()
	{
		time = 0f;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		time += Time.unscaledDeltaTime;
		if (time >= MAX_WAIT)
		{
			Hide();
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			Hide();
		}
	}
}
