// Stand-in for the AppMetrica analytics service: plain, records each reported event and sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class AppMetrica
{
	public static readonly AppMetrica Instance = new AppMetrica();

	public readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

	static AppMetrica()
	{
		EngineLoop.Resetting += () => Instance.Events.Clear();
	}

	public void ReportEvent(string message, Dictionary<string, object> parameters)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, object>>(message, parameters));
	}
}
