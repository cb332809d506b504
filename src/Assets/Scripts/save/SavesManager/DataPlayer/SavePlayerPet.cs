/*
 * Serializable copy of the player's active pet, built from a PlayerPet and turned back into a new
 * one by GetPet.
 */
using System;

[Serializable]
public class SavePlayerPet
{
    /// <summary>
    /// These defaults apply only when the parameterless constructor is used.
    /// </summary>
    public int id = 1007;
    public PlayerPetType type = PlayerPetType.GUARD;
    public SerializableVector3 position;
    public float HP;

    public bool isRiding = false;
    public NPCColorEnum color;

    public SavePlayerPet()
    {
    }

    public SavePlayerPet(PlayerPet pet)
    {
        id = pet.id;
        HP = pet.HP;

        type = pet.type;
        position = pet.position;
        isRiding = pet.isRiding;

        color = pet.color;
    }

    /// <summary>
    /// Rotation is not saved, so it comes back as identity. An id of 0 gives a null template; any
    /// other id is looked up in ParseObjects' NPC templates.
    /// </summary>
    public PlayerPet GetPet()
    {
        return new PlayerPet
        {
            position = position,
            rotation = UnityEngine.Quaternion.identity,
            type = type,
            id = id,
            color = color,
            HP = HP,
            isRiding = isRiding,
            template = id != 0
                ? ParseObjects.instance.npcs.GetTemplateById(id)
                : null
        };
    }
}
