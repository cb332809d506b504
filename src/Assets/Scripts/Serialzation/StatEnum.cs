/// <summary>
/// Stat kinds; HP, FOOD and OXYGEN each have a MAX_ twin.
/// </summary>
public enum StatEnum
{
    HP,
    MAX_HP,
    FOOD,
    MAX_FOOD,
    OXYGEN,
    MAX_OXYGEN,
    ATTACK,
    ATTACK_SPEED,
    ATTACK_RANGE,
    DEFENSE
}
