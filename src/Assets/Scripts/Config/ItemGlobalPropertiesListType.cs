/// <summary>
/// Picks the armor or weapon list and coefficient in ItemGlobalProperties.
/// </summary>
public enum ItemGlobalPropertiesListType
{
    armor,
    weapon
}
