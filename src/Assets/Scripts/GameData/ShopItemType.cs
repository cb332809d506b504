/// <summary>
/// What a shop entry gives: an item, gold or an egg.
/// </summary>
public enum ShopItemType
{
    ITEM,
    GOLD,
    EGG
}
