// Stand-in for Unity's Random: System.Random behind Unity's API (int Range excludes its upper bound, float Range includes it).
namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random rng = new System.Random();

		public static float value => rng.Next(0x1000001) / 16777216f;

		public static int Range(int minInclusive, int maxExclusive)
		{
			return minInclusive <= maxExclusive ? rng.Next(minInclusive, maxExclusive) : maxExclusive + 1 + rng.Next(minInclusive - maxExclusive);
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 p;
				do
				{
					p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				}
				while (p.sqrMagnitude > 1f);
				return p;
			}
		}
	}
}
