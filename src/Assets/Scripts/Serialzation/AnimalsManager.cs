/*
 * Tracks the hit points of attacked animals and a respawn queue of killed ones. GetAnimal creates
 * a state entry lazily from the NPC template, unless the id is queued. Attack lowers hp and
 * collects quiver items; on a kill it queues the id and raises a despawn event. CheckSpawn later
 * releases due ids with a spawn event. GetDespawed and SetDespawed save and restore the queue, and
 * restoring drops all hp state.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimalsManager
{
    // killed animals waiting for their respawn time
    private List<ResourceDespawed> despawnAnimals = new List<ResourceDespawed>();
    // hp of the animals in the world
    private Dictionary<int, AttackAnimal> attackAnimals = new Dictionary<int, AttackAnimal>();

    public AttackAnimal GetAnimal(int objectUniqueId, int typeId)
    {
        AttackAnimal animal;
        if (attackAnimals.TryGetValue(objectUniqueId, out animal))
        {
            return animal;
        }
        // An animal waiting to respawn gets no state, so the caller receives null.
        if (!isNotDespawned(objectUniqueId))
        {
            return null;
        }
        NPCTemplate template = ParseObjects.instance.npcs.GetTemplateById(typeId);
        if (template == null)
        {
            return null;
        }
        animal = new AttackAnimal(objectUniqueId, template);
        attackAnimals.Add(objectUniqueId, animal);
        return animal;
    }

    public bool isNotDespawned(int objectUniqueId)
    {
        return despawnAnimals.Find(r => r.id == objectUniqueId) == null;
    }

    // true when the hit kills the animal
    public bool Attack(AttackAnimal animal, float damage, string itemName)
    {
        if (animal == null || animal.hp <= 0)
        {
            return false;
        }
        // hp never drops below zero, so a killed animal is stopped by the guard on later hits.
        animal.hp = Mathf.Max(0, animal.hp - damage);

        ItemTemplate item = string.IsNullOrEmpty(itemName) ? null : ParseObjects.instance.items.GetTemplate(itemName);
        // Only quiver items are kept on the animal, one for each hit.
        if (item != null && item.slot == EquipedSlot.Quiver)
        {
            animal.items.AddItem(item.itemName, 1);
        }

        WorldEvents.AttackObject(animal.template.GetNameLocalization(), animal.hp, animal.template.stats.max_hp);
        if (animal.hp > 0)
        {
            return false;
        }

        // The respawn time is the player's statistic time plus respawn_time. The hp entry stays in
        // attackAnimals until Remove is called.
        despawnAnimals.Add(new ResourceDespawed(animal.uniqueId,
            MyPlayer.instance.statistic.time + animal.template.properties.respawn_time));
        Events.instance.Raise(new EventAnimalDespawn(animal.uniqueId));
        return true;
    }

    public void Remove(int objectUniqueId)
    {
        attackAnimals.Remove(objectUniqueId);
    }

    // the drop of the animal kind
    public static RouletteAwards AddItem(NPCTemplate template)
    {
        // Starts from the template's own reward and merges in the reward of each non-null entry of
        // template.list.
        RouletteAwards reward = template.GetReward();
        if (template.list != null)
        {
            foreach (var list in template.list)
            {
                if (list != null)
                {
                    reward.AddAward(list.GetReward());
                }
            }
        }
        return reward;
    }

    // what this animal carried away
    public RouletteAwards AddItem(AttackAnimal animal)
    {
        return animal.items;
    }

    public void CheckSpawn(long time)
    {
        // The loop walks backward so that RemoveAt does not skip the next entry.
        for (int i = despawnAnimals.Count - 1; i >= 0; i--)
        {
            // For example, an animal killed at time 100 with respawn_time 60 is released by the
            // first check with a time of 160 or more.
            if (despawnAnimals[i].time <= time)
            {
                int id = despawnAnimals[i].id;
                despawnAnimals.RemoveAt(i);
                Events.instance.Raise(new EventAnimalSpawn(id));
            }
        }
    }

    public List<ResourceDespawed> GetDespawed()
    {
        return despawnAnimals;
    }

    public void SetDespawed(List<ResourceDespawed> despawed)
    {
        // A null list restores as an empty queue.
        despawnAnimals = despawed ?? new List<ResourceDespawed>();
        attackAnimals.Clear();
    }
}
