// Where the player gets a pet's tame items when short of them.
public enum NPCTakeEnum
{
    crystal_gacha,
    gold_gacha,
    offers
}
