/*
 * The three kinds of sale: item, gold and egg.
 */
namespace Survival.Interface.Game.Sales
{
    public enum SaleType
    {
        Item,
        Gold,
        Egg
    }
}
