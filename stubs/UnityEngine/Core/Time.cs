// Stand-in for Unity's Time: a clock that advances only when EngineLoop steps a frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static double scaled, unscaled;

		public static float deltaTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		public static float time
		{
			get { return (float)scaled; }
		}

		public static float unscaledTime
		{
			get { return (float)unscaled; }
		}

		public static int frameCount { get; private set; }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			// No cap here: a long step passes in full, while Unity limits each frame's deltaTime
			// to Time.maximumDeltaTime.
			deltaTime = step * timeScale;
			unscaled += step;
			scaled += deltaTime;
		}

		internal static void ResetClock()
		{
			scaled = unscaled = 0;
			deltaTime = unscaledDeltaTime = 0f;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}
