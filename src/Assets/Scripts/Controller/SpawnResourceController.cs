/*
 * Specializes SpawnController for resources. It subscribes to resource spawn and despawn events,
 * hands the periodic check to the player's resource data with the current game time, and hides or
 * reshows the objects that data lists as despawned. When a despawn targets a tracked object, it
 * first records an AtomicDestruction action before despawning. That action carries the player's
 * x/z position, the network UTC time, and the resource name looked up from the object's typeId.
 */
using System.Diagnostics;
using Survival.Obritra;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class SpawnResourceController : SpawnController
{
    public override void AddListener()
    {
        base.AddListener();
        Events.instance.AddListener<EventResourceSpawn>(ActionSpawnStatickObject);
        Events.instance.AddListener<EventResourceDespawn>(ActionDespawnStatickObject);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        Events.instance.RemoveListener<EventResourceSpawn>(ActionSpawnStatickObject);
        Events.instance.RemoveListener<EventResourceDespawn>(ActionDespawnStatickObject);
    }

    public override void CheckSpawn()
    {
        base.CheckSpawn();
        MyPlayer.instance.resources.CheckResources(MyPlayer.instance.statistic.time); 
    }

    public override void Load()
    {
        base.Load();
        var despawned = MyPlayer.instance.resources.GetDespawed();
        for (var i = 0; i < despawned.Count; i++)
        {
            HideStatickObject(despawned[i].id);
        }
    }

    public override void ShowDespawed()
    {
        var despawned = MyPlayer.instance.resources.GetDespawed();
        for (var i = 0; i < despawned.Count; i++)
        {
            ShowStatickObject(despawned[i].id);
        }
    }

    public override bool isDespawned(int objectUniqueId)
    {
        // Inverts isNotDespawned so that the base AddObjects hides resources that are still
        // despawned when their cell loads.
        return !MyPlayer.instance.resources.isNotDespawned(objectUniqueId);
    }

    private void ActionSpawnStatickObject(EventResourceSpawn res)
    {
        SpawnStatickObject(res.objectUniqueId);
    }

    private void ActionDespawnStatickObject(EventResourceDespawn res)
    {
        var resObject = GetObjectsById(res.objectUniqueId);
        if (resObject)
        {
            // The action is recorded only when the object is tracked, because the name needs
            // resObject.typeId.
            AtomicActionChecker.AddAction(new AtomicDestruction()
            {
                Position = new Coordinate()
                {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z
                },
                Time = MyNetworkTime.Instance.GetTimeUTC(),
                What = new ActionEntityWhatResBase()
                {
                    Name = ParseObjects.instance.resources.GetResource(resObject.typeId).name
                }
            });
        }
        // Called even when resObject is null; the base helper ignores a null.
        DespawnStatickObject(resObject);
    }
}
