/// <summary>
/// Shop entry categories: five item groups, plus gold and crystal eggs.
/// </summary>
public enum ShopCategory
{
    Resources,
    Instruments,
    Weapons,
    Clothes,
    Buildings,
    GOLD,
    CRYSTAL_EGG
}
