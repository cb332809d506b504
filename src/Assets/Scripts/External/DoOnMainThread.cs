using System;
using System.Collections.Generic;
using UnityEngine;

// Runs on the main thread, in the next frame, the actions that other threads hand over.
public class DoOnMainThread : MonoBehaviour
{
	private static readonly Queue<Action> actions = new Queue<Action>();
	private static readonly object creating = new object();
	private static DoOnMainThread instance;

	// called from the main thread at start, so that the runner exists before another thread needs it
	public static void Init()
	{
		lock (creating)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("DoOnMainThread");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DoOnMainThread>();
			}
		}
	}

	public static void AddAction(Action action)
	{
		if (action == null)
		{
			return;
		}
		lock (actions)
		{
			actions.Enqueue(action);
		}
		if (instance == null)
		{
			Init();
		}
	}

	// it lives across scenes: the app's focus reaches MyOpenURL, which waits on it after opening a link
	void OnApplicationFocus(bool focusStatus)
	{
		MyOpenURL.OnApplicationFocus(focusStatus);
	}

	void Update()
	{
		Action[] ready;
		lock (actions)
		{
			if (actions.Count == 0)
			{
				return;
			}
			ready = actions.ToArray();
			actions.Clear();
		}
		foreach (Action action in ready)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
