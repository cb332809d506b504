// Stand-in for Time of Day's cloud cover kinds; the admin panel picks them by number from 1.
public enum TOD_CloudType
{
	None,
	Few,
	Scattered,
	Broken,
	Overcast
}
