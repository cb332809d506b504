// A ribbon other than NONE lights the slot's bestPurchase[ribbon - 1].
public enum ShopRibbon
{
    NONE = 0,
    BEST_PURCHASE,
    POPULAR
}
