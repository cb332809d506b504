// Stand-in for Time of Day's weather kinds (the ones the game uses).
public enum TOD_WeatherType
{
	Clear,
	Dust,
	Fog
}
