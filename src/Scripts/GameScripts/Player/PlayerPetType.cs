// The pet button cycles the three types with % 3 and shows spritePetType[type].
public enum PlayerPetType
{
    AGGRESSIVE,
    INDIFFERENT,
    GUARD
}
