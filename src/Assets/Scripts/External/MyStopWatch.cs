/*
 * Times code sections for debugging with one shared Stopwatch: Start resets and starts it, and
 * Stop halts it and logs the prefix with elapsed milliseconds.
 */
using System.Diagnostics;
/// <summary>
/// Отладка скорости выполнения кода
/// </summary>
public class MyStopWatch
{
	Stopwatch stopWatch = new Stopwatch();
	
	#region Singleton
	private static MyStopWatch _instance;
	
	public static MyStopWatch instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MyStopWatch();
			}

			return _instance;
		}
	}
	#endregion
	
	void StopwatchStart()
	{
		stopWatch.Reset();
		stopWatch.Start();
	}
	
	void StopwatchStop(string prefix)
	{
		stopWatch.Stop();
		MyDebug.Log(prefix + " " + stopWatch.ElapsedMilliseconds + " mSec");
	}
	
	public static void Start()
	{
		instance.StopwatchStart();
	}
	
	public static void Stop(string prefix)
	{
		instance.StopwatchStop(prefix);
	}
}
