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
		instance.aTimer.AutoReset = false;
		instance.aTimer.Enabled = true;
	}

	public static void OpenUrlMoreApps()
	{
		OpenUrl(
			(val) =>
			{
				Debug.Log(GameURL.urlMoreApps(val));
				Application.OpenURL(GameURL.urlMoreApps(val));
			}
		);
	}
	
	public static void OpenUrlReview()
	{
		OpenUrl(
			(val) =>
			{
				Debug.Log(GameURL.urlReview(val));
				Application.OpenURL(GameURL.urlReview(val));
			}
		);
	}
	
	public static void OpenUrlHelp()
	{
		OpenUrl(
			(val) =>
			{
				Debug.Log(GameURL.urlHelp(val));
				Application.OpenURL(GameURL.urlHelp(val));
			}
		);
	}
	
	public static void OpenUrlVKontakte()
	{
		OpenUrl(
			(val) =>
			{
				Debug.Log(GameURL.urlVK(val));
				Application.OpenURL(GameURL.urlVK(val));
			}
		);
	}

	public static void OpenUrlFacebook()
	{
		OpenUrl(
			(val) =>
			{
				Debug.Log(GameURL.urlFB(val));
				Application.OpenURL(GameURL.urlFB(val));
			}
		);
	}
}
