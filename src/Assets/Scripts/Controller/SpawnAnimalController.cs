/*
 * Specializes SpawnController for animals. It subscribes to animal spawn and despawn events and
 * maps each one onto a tracked object by unique id. The periodic spawn check is handed to the
 * player's animal data along with the current game time. Objects that the animal data lists as
 * despawned are hidden on Load and shown again by ShowDespawed.
 */
using UnityEngine.SocialPlatforms;

public class SpawnAnimalController : SpawnController
{
    public override void AddListener()
    {
        base.AddListener();
        Events.instance.AddListener<EventAnimalSpawn>(ActionSpawnStatickObject);
        Events.instance.AddListener<EventAnimalDespawn>(ActionDespawnStatickObject);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        Events.instance.RemoveListener<EventAnimalSpawn>(ActionSpawnStatickObject);
        Events.instance.RemoveListener<EventAnimalDespawn>(ActionDespawnStatickObject);
    }

    public override void CheckSpawn()
    {
        base.CheckSpawn();
        MyPlayer.instance.animals.CheckSpawn(MyPlayer.instance.statistic.time);
    }

    public override void Load()
    {
        base.Load();
        var despawned = MyPlayer.instance.animals.GetDespawed();
        for (var i = 0; i < despawned.Count; i++)
        {
            HideStatickObject(despawned[i].id);
        }
    }

    public override void ShowDespawed()
    {
        var despawned = MyPlayer.instance.animals.GetDespawed();
        for (var i = 0; i < despawned.Count; i++)
        {
            ShowStatickObject(despawned[i].id);
        }
    }

    public override bool isDespawned(int objectUniqueId)
    {
        // Inverts the animal data's isNotDespawned, so the base AddObjects hides newly loaded
        // animals that are still despawned.
        return !MyPlayer.instance.animals.isNotDespawned(objectUniqueId);
    }

    private void ActionSpawnStatickObject(EventAnimalSpawn res)
    {
        SpawnStatickObject(res.objectUniqueId);
    }

    private void ActionDespawnStatickObject(EventAnimalDespawn res)
    {
        // The lookup can return null when the object's cell is not loaded; DespawnStatickObject
        // ignores a null.
        DespawnStatickObject(GetObjectsById(res.objectUniqueId));
    }
}
