using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// Collect database info for resource operations.
/// </summary>
public class ResourceManager
{
    /// <summary>
    /// Array of chance to repeat mining.
    /// </summary>
    private float[] repeatChance = { 1.0f, 0.9f, 0.7f, 1.0f };
    /// <summary>
    /// List of destroyed resources.
    /// </summary>
    private List<ResourceDespawed> despawnResource = new List<ResourceDespawed>();
    /// <summary>
    /// Count of resource on the current server.
    /// </summary>
    private Dictionary<int, ResourcesTemplateAction> resourceAction =
        new Dictionary<int, ResourcesTemplateAction>();
    public ResourceManager()
    {

    }

    /// <summary>
    /// Get ResourcesTemplateAction by exist on ground resources.
    /// If this is first check return new ResourcesTemplateAction.
    /// </summary>
    /// <param name="objectUniqueId">Id from wolrd cell file.</param>
    /// <param name="resourcesTemplate">Template from database.</param>
    /// <returns>ResourcesTemplateAction with info about count.</returns>
    public ResourcesTemplateAction GetResourceCount(int objectUniqueId, ResourcesTemplate resourcesTemplate)
    {
        // Exist return
        if (resourceAction.ContainsKey(objectUniqueId))
        {
            // The same object is returned on every hit, so DoAction's changes to its count carry
            // over until CheckDespawn removes it.
            return resourceAction[objectUniqueId];
        }
        // IF not create with random count and save in list
        if (isNotDespawned(objectUniqueId))
        {
            var count = UnityEngine.Random.Range(resourcesTemplate.count_min, resourcesTemplate.count_max);
            var action = new ResourcesTemplateAction(count);
            resourceAction.Add(objectUniqueId, action);
            return action;
        }
        // A despawned resource gets no count; DoAction returns false for this null.
        return null;
    }
    /// <summary>
    /// Check is not despawnet.
    /// </summary>
    /// <param name="objectUniqueId">id</param>
    /// <returns>true if isNotDespawned</returns>
    public bool isNotDespawned(int objectUniqueId)
    {
        return despawnResource.Find(
            r => r.id == objectUniqueId
        ) == null;
    }
    /// <summary>
    /// Deincrement resource count with some vallue in damage
    /// </summary>
    /// <param name="action">ResourcesTemplateAction get from GetResourceCount.</param>
    /// <param name="tag">Tag for text init.</param>
    /// <param name="damage">Count to deincrement.</param>
    /// <returns>Check is action is done.</returns>
    public bool DoAction(ResourcesTemplateAction action, string tag, float damage)
    {
        if (action == null)
        {
            return false;
        }
        // Damage is truncated, so 2.9 removes 2 and anything under 1 removes nothing. The count
        // can drop below 0.
        action.count -= (int)damage;
        WorldEvents.AttackObject(Localization.GetText("#" + tag), action.count, action.count_max);
        return true;
    }

    /// <summary>
    /// Check resource hp on value if hp <= 0 and resource can be destroyed this resource will
    /// be delete from level and from save ResourcesTemplateAction.
    /// </summary>
    /// <param name="objectUniqueId">Id of resource</param>
    /// <param name="action">ResourcesTemplateAction get from GetResourceCount and update value by DoAction.</param>
    /// <param name="resourcesTemplate">Template from database.</param>
    /// <returns>true if resource hp <= 0 and resource despawned.</returns>
    public bool CheckDespawn(int objectUniqueId, ResourcesTemplateAction action, ResourcesTemplate resourcesTemplate)
    {
        // action must not be null. A resource that cannot despawn keeps its action, and its count
        // keeps falling.
        if (action.count <= 0 && resourcesTemplate.despawn)
        {
            GenEventResourceDespawn(objectUniqueId);
            // After removal, the next GetResourceCount following respawn rolls a fresh count.
            resourceAction.Remove(objectUniqueId);
            if (resourcesTemplate.respawn != 0)
            {
                // CheckResources releases this entry once playtime reaches the current time plus
                // respawn.
                despawnResource.Add(new ResourceDespawed(objectUniqueId,
                    MyPlayer.instance.statistic.time +
                    resourcesTemplate.respawn));
            }
            else
            {
                // Time 0 marks a resource that never respawns. CheckResources skips it, and it is
                // also added to the stored DespawnedResources.
                ResourceDespawed despawned = new ResourceDespawed(objectUniqueId, 0);
                despawnResource.Add(despawned);
                DespawnedResCollection res = ParseObjects.instance.DespawnedResources;
                res.DespawnResource.Add(despawned);
                ParseObjects.instance.DespawnedResources = res;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Crete RouletteAwards from resources template.
    /// </summary>
    /// <param name="resourcesTemplate"></param>
    /// <returns></returns>
    public static RouletteAwards AddItem(ResourcesTemplate resourcesTemplate, float attack)
    {
        RouletteAwards award;

        float baseValue = resourcesTemplate.baseValue;
        RouletteAwards reward = new RouletteAwards();

        // Проверка на генерацию всех ресурсов        
        if (resourcesTemplate.list != null)
        {
            foreach (var add in resourcesTemplate.list)
            {
                if (add == null)
                {
                    continue;
                }
                award = add.GetReward();
                if (award == null)
                {
                    continue;
                }
                award = CorrectAmount(award, baseValue, attack);
                reward.AddAward(award);
            }
        }
        award = resourcesTemplate.GetReward();
        if (award != null)
        {
            award = CorrectAmount(award, baseValue, attack);
            reward.AddAward(award);
        }  
        return reward;
    }

    /// <summary>
    /// Only amounts of 0 or below are recomputed, and only when baseValue is above 0. That also
    /// keeps GetItemCount from dividing by zero.
    /// </summary>
    private static RouletteAwards CorrectAmount(RouletteAwards reward, float baseValue, float attack)
    {
        foreach (var item in reward.items)
        {
            item.amount = (item.amount > 0 || baseValue <= 0) ? 
                item.amount 
                : 
                GetItemCount(baseValue, attack);
        }
        foreach (var item in reward.moneys)
        {
            item.amount = (item.amount > 0 || baseValue <= 0) ?
                item.amount 
                : 
                GetItemCount(baseValue, attack);
        }
        return reward;
    }

    /// <summary>
    /// Example with attack 250 and baseValue 40: 6 sure from 250/40, a 25% chance of one more from
    /// the remainder 10/40, 2 sure from 250/100, 10% from 50 - 40, and a bonus chance of 4 × 25 =
    /// 100%. That makes 9 to 11 in all.
    /// </summary>
    private static int GetItemCount(float baseValue, float attack)
    {
        int baseCount = (int)Mathf.Floor(attack / baseValue);
        float baseRestChance = Mathf.Max(0, (attack % baseValue) / baseValue * 100);
        int baseRestCount = GetCountWithChance(1, baseRestChance);
        int hundredCount = (int)Mathf.Floor(attack / 100);
        float hundredRestChance = Mathf.Max(0, attack % 100 - baseValue);
        int hundredRestCount = GetCountWithChance(1, hundredRestChance);
        float bonusChance = Mathf.Max(0, baseValue / 10 * (attack / 10));
        int bonusCount = GetCountWithChance(1, bonusChance);
        return baseCount + baseRestCount + hundredCount + hundredRestCount + bonusCount;
    }

    /// <summary>
    /// Do event about resource destroyed
    /// </summary>
    /// <param name="objectUniqueId">Id from wolrd cell file</param>
    private void GenEventResourceDespawn(int objectUniqueId)
    {
        Events.instance.Raise(new EventResourceDespawn(objectUniqueId));
    }

    /// <summary>
    /// Check respawned resources
    /// </summary>
    /// <param name="time">Player statistic info about playtime</param>
    public void CheckResources(long time)
    {
        // To delete resources from other player save slot
        despawnResource = despawnResource.Union(
            ParseObjects.instance.DespawnedResources.DespawnResource, new DespawnResourcesNameComparer()).ToList();

        // Walks backwards because RemoveAt shifts the later entries.
        for (int i = despawnResource.Count - 1; i >= 0; i--)
        {
            if (despawnResource[i].time != 0 && despawnResource[i].time <= time)
            {
                EventResourceSpawn(despawnResource[i].id);
                despawnResource.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Do respawn event
    /// </summary>
    /// <param name="objectUniqueId">Id from wolrd cell file</param>
    private void EventResourceSpawn(int objectUniqueId)
    {
        Events.instance.Raise(new EventResourceSpawn(objectUniqueId));
    }

    private static int GetCountWithChance(int count, float chance)
    {
        // Both ends of the float range can come up, so a chance of 100 or more always passes.
        float rand = Random.Range(0.0f, 100.0f);
        if (rand <= chance)
        {
            return count;
        }
        return 0;
    }

    public List<ResourceDespawed> GetDespawed()
    {
        // Also replaces the field with the merged list, keeping only one entry per id match as
        // DespawnResourcesNameComparer judges it.
        return despawnResource = despawnResource.Union(
                    ParseObjects.instance.DespawnedResources.DespawnResource, new DespawnResourcesNameComparer()).ToList();
    }

    /// <summary>
    /// Keeps the given list itself after dropping type 8 ids, so the caller and this field share
    /// one list.
    /// </summary>
    public void SetDespawed(List<ResourceDespawed> despawed)
    {
        // To save despawned resources
        despawnResource = RemoveType(despawed, 8);

    }

    /// <summary>
    /// Remove type resource from despawned list
    /// </summary>
    /// <param name="despawed"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<ResourceDespawed> RemoveType(List<ResourceDespawed> despawed, int type)
    {
        // Removes ids from start to end inclusive, in place on the given list, which is also
        // returned.
        int start = 0, end = 0;
        start = SurvivalClient.EditorHelper.SetUniqueIdResources.GetMinValue(type);
        end = SurvivalClient.EditorHelper.SetUniqueIdResources.GetMaxValue(type);
        int count = despawed.Count;
        for (int i = count; i > 0; i--)
        {
            var item = despawed[i - 1];
            if (item.id >= start && item.id <= end)
            {
                despawed.RemoveAt(i - 1);
            }
        }
        return despawed;
    }
}
