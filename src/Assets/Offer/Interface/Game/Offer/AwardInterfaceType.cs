/*
 * Declares the award interface kinds; Base is the only one.
 */
namespace Survival.Interface.Game.Offer
{
    public enum AwardInterfaceType
    {
        Base
    }
}
