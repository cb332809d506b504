/*
 * Keeps placed buildings by unique id, the ids in use, and a list of timed despawns, and reports
 * each spawn and despawn through WorldEvents. Load rebuilds the id list from the dictionary and
 * respawns every building, so it has to follow SetBuildings before new ids are handed out.
 */
using System.Collections.Generic;
using Survival.Building;
using Survival;

public class BuildingManager
{
    private List<int> pullItemId = new List<int>();
    public List<ResourceDespawed> despawnList = new List<ResourceDespawed>();
    public Dictionary<int, BuildingTemplate> buildings = new Dictionary<int, BuildingTemplate>();  

    public void Load()
    {
        pullItemId.Clear();

        foreach (var id in buildings.Keys)
        {
            var template = buildings[id];
            pullItemId.Add(template.buildingUniqueId);

            WorldEvents.BuildingSpawn(template);
        }
    }

    public void Clear()
    {
        foreach (int id in pullItemId)
        {
            WorldEvents.BuildingDespawn(id);
        }
        pullItemId.Clear();
        buildings.Clear();
    }

    public void BuildingSpawn(int buildingId, int clickObjectId, UnityEngine.Vector3 pos, int heading)
    {
        ItemTemplate item = ParseObjects.instance.items.GetTemplate(buildingId);

        if (item == null)
            return;

        var template = new BuildingTemplate();

        template.buildingUniqueId = GetNewObjectId();
        template.buildingId = buildingId;
        template.childId = clickObjectId;
        template.pos = pos;
        template.heading = heading;
        template.currentHp = item.durability;

        buildings.Add(template.buildingUniqueId, template);

        // A despawn_time of 0 means permanent; otherwise the building expires at the current
        // statistic time plus that delay.
        if (item.properties.despawn_time != 0)
            despawnList.Add(new ResourceDespawed(template.buildingUniqueId, MyPlayer.instance.statistic.time + item.properties.despawn_time));

        WorldEvents.BuildingSpawn(template);
    }

    public void BuildingDespawn(int id)
    {
        WorldEvents.BuildingDespawn(id);
        ClearId(id);
        buildings.Remove(id);
        despawnList.RemoveAll(r => r.id == id);
    }

    public void CheckDespawn(long time)
    {
        // Walks backwards so RemoveAt does not skip the next entry.
        for (int i = despawnList.Count - 1; i >= 0; i--)
        {
            if (despawnList[i].time <= time)
            {
                WorldEvents.BuildingDespawn(despawnList[i].id);

                pullItemId.Remove(despawnList[i].id);
                buildings.Remove(despawnList[i].id);
                despawnList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Returns the building's item id, or 0 when the unique id is unknown.
    /// </summary>
    public int GetTemplate(int id)
    {
        return (buildings.ContainsKey(id)) ? buildings[id].buildingId : 0;
    }

    /// <summary>
    /// Hands out the id that fills the first gap in the sorted list, or else one past the highest.
    /// An empty list gives 1, [1, 2, 5] gives 3 and [1, 2, 3] gives 4. Ids below the smallest are
    /// not reused, so [3, 4] gives 5.
    /// </summary>
    private int GetNewObjectId()
    {
        if (pullItemId.Count == 0)
        {
            pullItemId.Add(1);
            return pullItemId[pullItemId.Count - 1];
        }

        pullItemId.Sort((int v1, int v2) => { return v1.CompareTo(v2); });

        for (int i = 0; i < pullItemId.Count - 1; i++)
        {
            if (pullItemId[i + 1] - pullItemId[i] > 1)
            {
                pullItemId.Add(pullItemId[i] + 1);
                return pullItemId[pullItemId.Count - 1];
            }
        }

        pullItemId.Add(pullItemId[pullItemId.Count - 1] + 1);
        return pullItemId[pullItemId.Count - 1];
    }

    private void ClearId(int id)
    {
        pullItemId.Remove(id);
    }

    public Dictionary<int, BuildingTemplate> GetBuildings()
    {
        return buildings;
    }

    /// <summary>
    /// Replaces the reference without touching the id list; Load rebuilds it.
    /// </summary>
    public void SetBuildings(Dictionary<int, BuildingTemplate> dict)
    {
        buildings = dict;
    }

    public List<ResourceDespawed> GetDespawed()
    {
        return despawnList;
    }

    public void SetDespawed(List<ResourceDespawed> despawed)
    {
        despawnList = despawed;
    }
}
