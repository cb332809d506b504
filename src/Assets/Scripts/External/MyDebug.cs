/*
 * Routes the game's log and error messages to Unity's Debug log.
 */
using UnityEngine;

// The game's log
public static class MyDebug
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}
}
