/*
 * Opens a link with a fallback. The given action runs at once with true, and if the application
 * still has focus one second later it runs again with false. Losing focus clears the waiting flag,
 * so the fallback is skipped. While a request is waiting, new requests are ignored.
 */
using UnityEngine;
using System;
using System.Timers;

/// <summary>
/// Обработка перехода по ссылкам.
/// </summary>
public class MyOpenURL
{
	#region Singleton
	private static MyOpenURL _instance;
	
	public static MyOpenURL instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MyOpenURL();
			}

			return _instance;
		}
	}
	#endregion
	
	protected Timer aTimer;
	protected Action<bool> lastAction;
	protected bool isWaiting = false;
	
	public static void OnApplicationFocus(bool focusStatus)
	{
		if (!focusStatus)
		{
			instance.isWaiting = false;
		}
	}

	protected void OnTimedEvent(object sender, EventArgs e)
	{
		if (instance.isWaiting)
		{
			instance.isWaiting = false;
			// Elapsed is raised on a thread-pool thread, so the fallback call is queued through
			// DoOnMainThread rather than run here.
			DoOnMainThread.AddAction(() =>
			{
				lastAction(false);
			});
		}
	}
	
	public static void OpenUrl(Action<bool> action)
	{
		if (instance.isWaiting)
		{
			return;
		}
		instance.lastAction = action;
		instance.lastAction(true);
		instance.isWaiting = true;
			
		instance.aTimer = new Timer(1000);
		instance.aTimer.Elapsed -= instance.OnTimedEvent;
		instance.aTimer.Elapsed += instance.OnTimedEvent;
		// AutoReset false makes the timer fire once, one second after this call.
		instance.aTimer.AutoReset = false;
		instance.aTimer.Enabled = true;
	}

	public static void OpenUrlMoreApps()
	{
		// The URL GameURL builds for true is opened first; the one for false opens only if focus
		// is kept.
		OpenUrl(
			(appLink) =>
			{
				Debug.Log(GameURL.urlMoreApps(appLink));
				Application.OpenURL(GameURL.urlMoreApps(appLink));
			}
		);
	}
	
	public static void OpenUrlReview()
	{
		OpenUrl(
			(appLink) =>
			{
				Debug.Log(GameURL.urlReview(appLink));
				Application.OpenURL(GameURL.urlReview(appLink));
			}
		);
	}
	
	public static void OpenUrlHelp()
	{
		OpenUrl(
			(appLink) =>
			{
				Debug.Log(GameURL.urlHelp(appLink));
				Application.OpenURL(GameURL.urlHelp(appLink));
			}
		);
	}
	
	public static void OpenUrlVKontakte()
	{
		OpenUrl(
			(appLink) =>
			{
				Debug.Log(GameURL.urlVK(appLink));
				Application.OpenURL(GameURL.urlVK(appLink));
			}
		);
	}

	public static void OpenUrlFacebook()
	{
		OpenUrl(
			(appLink) =>
			{
				Debug.Log(GameURL.urlFB(appLink));
				Application.OpenURL(GameURL.urlFB(appLink));
			}
		);
	}
}
