// Stand-in for Time of Day's cycle parameters: the hour of the day, 0 to 24.
using System;

[Serializable]
public class TOD_CycleParameters
{
	public float Hour = 12f;
}
