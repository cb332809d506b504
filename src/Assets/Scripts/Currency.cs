namespace Survival
{
	// The names are the ones the data files and the essence awards write (GOLD, CRYSTAL_EGG, ANCILLARY).
	public enum Currency
	{
		GOLD,
		CRYSTAL_EGG,
		REAL,
		ADS,
		ANCILLARY
	}
}
