/*
 * Names the award sets; Egg is the set that the rewarded chest draws from.
 */
namespace Survival.Interface.RewardedChest
{
	public enum ParachuteAwardType
	{
		Egg
	}
}
