/*
 * An enum with a single value, Base.
 */
namespace Survival.Obritra
{
    public enum IncindentAfterMathUI
    {
        Base
    }
}
