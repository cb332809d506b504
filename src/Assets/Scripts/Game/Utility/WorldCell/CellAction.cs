/*
 * Lists the load kinds a world cell action can be: static, unique, animal.
 */
namespace BelnoFen.Game.Utility.WorldCell
{
    public enum CellAction
    {
        LOAD_STATIC,
        LOAD_UNIQUE,
        LOAD_ANIMAL
    }
}
