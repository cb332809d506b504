namespace Survival.Obritra
{
    // constant: skipping costs Cost; per_unit: Cost for each unit still missing.
    public enum SkipSwitch
    {
        constant,
        per_unit
    }
}
