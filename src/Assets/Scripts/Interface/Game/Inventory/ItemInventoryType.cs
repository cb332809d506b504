/// <summary>
/// Kinds of inventory items, with All beside the four others.
/// </summary>
public enum ItemInventoryType
{
    All,
    Weapon,
    Armor,
    Building,
    Other
}
