/*
 * Queries network time once, when the singleton is first used. Later reads add the unscaled time
 * elapsed since then. If no server answered, it returns NISTDate.UTC_TIME.
 */
using System;

public class MyNetworkTime
{
	public bool isNetworkTime = false;
	public DateTime networkTime = new DateTime();
	private float _startTime = 0f;
	
	#region Singleton
	private static MyNetworkTime _instance;
	
	public static MyNetworkTime Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MyNetworkTime();
			}

			return _instance;
		}
	}
	#endregion
	public MyNetworkTime()
	{
		networkTime = NISTDate.GetNetworkTime();
		isNetworkTime = NISTDate.IsNetworkTime(networkTime);
		_startTime = UnityEngine.Time.unscaledTime;
	}

	public DateTime GetTimeUTC()
	{
		if (!isNetworkTime)
		{
			return NISTDate.UTC_TIME;
		}
		// With the query at unscaledTime 10 and a call at 25, the result is the network time plus
		// 15 seconds.
		return networkTime.AddSeconds((UnityEngine.Time.unscaledTime - _startTime));
	}
	
	public long GetTimeUTCSecond()
	{
		return (long)(GetTimeUTC() - NISTDate.UTC_TIME).TotalSeconds;
	}
}
