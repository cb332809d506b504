/*
 * Serializable holder for the tamed-pet dictionary, converted to and from PlayerPetCollection.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SavePlayerPetCollection
{
    public Dictionary<string, TamePetsInfo> pets = new Dictionary<string, TamePetsInfo>();

    public SavePlayerPetCollection()
    {
    }

    public SavePlayerPetCollection(PlayerPetCollection collection)
    {
        // The dictionary is shared, not copied, in both directions, so changes to the live
        // collection after this point appear in the save.
        pets = collection.pets;
    }

    public PlayerPetCollection GetCollection()
    {
        PlayerPetCollection collection = new PlayerPetCollection();
        collection.pets = pets;
        return collection;
    }
}
