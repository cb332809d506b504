/*
 * Keeps the list of placed building blocks under a parent transform. A spawn event builds a block
 * from a template through the scene's build script and records it. A despawn event finds the block
 * by uniqueId, returns it to the object pool and drops it from the list. A coroutine started in
 * Awake asks the player's building data to check despawns against the current game time every five
 * seconds. Query methods find blocks by id, by radius, or by nearness to a position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SpawnBuildingController : MonoBehaviour
{
    public Transform parent;
    public List<Survival.Building.BuildBlock> buildings = new List<Survival.Building.BuildBlock>();
    const float WAIT_TIME = 5;

    public void Awake()
    {
        Events.instance.AddListener<EventBuildingSpawn>(BuildingSpawnListener);
        Events.instance.AddListener<EventBuildingDespawn>(BuildingDespawnListener);
        StartCoroutine(CheckTimeDespawn());
    }

    void OnDestroy()
    {
        Events.instance.RemoveListener<EventBuildingSpawn>(BuildingSpawnListener);
        Events.instance.RemoveListener<EventBuildingDespawn>(BuildingDespawnListener);
    }

    void BuildingSpawnListener(EventBuildingSpawn arg)
    {
        BuildingSpawn(arg.building);
    }
    void BuildingDespawnListener(EventBuildingDespawn arg)
    {
        BuildingDespawn(arg.id);
    }

    public void BuildingSpawn(Survival.Building.BuildingTemplate template)
    {
        var block = SceneController.instance.buildScript.BuildingSpawn(template, parent);
        // A null block from the build script is not recorded, so later lookups never return it.
        if (block == null)
            return;
        buildings.Add(block);
    }

    public void BuildingDespawn(int id)
    {
        var block = buildings.Find(r => r.uniqueId == id);
        if (block == null)
            return;
        // The block is returned to the pool before it leaves the list. An unknown id does nothing.
        PullObjects.Return(block.gameObject);
        buildings.Remove(block);
    }

    IEnumerator CheckTimeDespawn()
    {
        while (true)
        {
            MyPlayer.instance.buildings.CheckDespawn(MyPlayer.instance.statistic.time);
            // The first check runs right away, and then one runs every WAIT_TIME seconds for as
            // long as this component lives.
            yield return new WaitForSeconds(WAIT_TIME);
        }
    }

    public Survival.Building.BuildBlock GetBuildBlock(int id)
    {
        return buildings.Find(r => r.uniqueId == id);
    }

    public List<Survival.Building.BuildBlock> GetBuildBlock(Vector3 pos, float radius)
    {
        // The radius is squared so it can be compared with sqrMagnitude. For example, radius 3
        // becomes 9, and a block 2 units away (4) is included; the test is inclusive.
        radius *= radius;
        return buildings.FindAll(block =>
        {
            var dist = (pos - block.GetPosition()).sqrMagnitude;
            return dist <= radius;
        });
    }

    public bool CheckPosition(int buildType, Vector3 pos)
    {
        foreach (var b in buildings)
        {
            // A buildType of -1 matches blocks of any type.
            if (buildType == -1 || b.buildType == buildType)
            {
                var dist = (b.transform.position - pos).sqrMagnitude;
                // 50 is a squared distance, so the threshold is about 7.07 units and the test is
                // strict.
                if (dist < 50)
                    return true;
            }
        }
        return false;
    }
}
