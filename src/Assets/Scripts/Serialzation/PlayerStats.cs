using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Player stats collection
/// </summary>
public class PlayerStats
{
    /// <summary>
    /// Stat from equipped items
    /// </summary>
    public Dictionary<StatEnum, float> itemsStats;
    /// <summary>
    /// Common stat for player
    /// </summary>
    public Dictionary<StatEnum, float> playerStats;

    public PlayerStats()
    {
        itemsStats = new Dictionary<StatEnum, float>();
        playerStats = new Dictionary<StatEnum, float>();
    }

    /// <summary>
    /// Resets every item stat to its default. HP, FOOD and OXYGEN are left alone, so an unset one
    /// still reads as its maximum. ATTACK starts at 0, and SetStats replaces a total below 1 with
    /// DEFAULT_ATTACK.
    /// </summary>
    public void SetDefault()
    {
        SetStatValue(StatEnum.MAX_HP, ParseObjects.instance.defaultValue.DEFAULT_HP);
        SetStatValue(StatEnum.MAX_FOOD, ParseObjects.instance.defaultValue.DEFAULT_FOOD);
        SetStatValue(StatEnum.MAX_OXYGEN, ParseObjects.instance.defaultValue.DEFAULT_OXYGEN);
        SetStatValue(StatEnum.ATTACK, 0);
        SetStatValue(StatEnum.ATTACK_SPEED, ParseObjects.instance.defaultValue.DEFAULT_ATTACK_SPEED);
        SetStatValue(StatEnum.ATTACK_RANGE, ParseObjects.instance.defaultValue.DEFAULT_ATTACK_RANGE);
        SetStatValue(StatEnum.DEFENSE, ParseObjects.instance.defaultValue.DEFAULT_DEFENSE);
    }

    /// <summary>
    /// Gets the current value of the stat and returns 0 if it doesn't exist.
    /// </summary>
    public float GetStatValue(StatEnum stat)
    {
        float value = 0;
        // Current HP, FOOD and OXYGEN are kept in playerStats and every other stat in itemsStats.
        // Every member has a case, so the final 0 is reached only for an int cast outside the
        // enum.
        switch (stat)
        {
            //player stats:
            case StatEnum.HP:                
                // A current value that was never set reads as its maximum, i.e. full.
                return playerStats.TryGetValue(stat, out value) ? 
                    value 
                    : GetStatValue(StatEnum.MAX_HP);
            case StatEnum.FOOD:
                return playerStats.TryGetValue(stat, out value) ?
                    value
                    : GetStatValue(StatEnum.MAX_FOOD);
            case StatEnum.OXYGEN:
                return playerStats.TryGetValue(stat, out value) ?
                    value
                    : GetStatValue(StatEnum.MAX_OXYGEN);
                        
                //item stats: or startValue if stat doesnt exist
            case StatEnum.MAX_HP:
                  return itemsStats.TryGetValue(stat, out value) ? 
                      value 
                      : ParseObjects.instance.defaultValue.DEFAULT_HP;
            case StatEnum.MAX_FOOD:
                  return itemsStats.TryGetValue(stat, out value) ?
                    value
                    : ParseObjects.instance.defaultValue.DEFAULT_FOOD;
            case StatEnum.MAX_OXYGEN:
                  return itemsStats.TryGetValue(stat, out value) ?
                    value
                    : ParseObjects.instance.defaultValue.DEFAULT_OXYGEN;
            case StatEnum.ATTACK:
                 return itemsStats.TryGetValue(stat, out value) ?
                    value : 0;
            case StatEnum.ATTACK_SPEED:
                return itemsStats.TryGetValue(stat, out value) ?
                   value : ParseObjects.instance.defaultValue.DEFAULT_ATTACK_SPEED;
            case StatEnum.ATTACK_RANGE:
                return itemsStats.TryGetValue(stat, out value) ?
                  value : ParseObjects.instance.defaultValue.DEFAULT_ATTACK_RANGE;
            case StatEnum.DEFENSE:
                return itemsStats.TryGetValue(stat, out value) ?
                   value : ParseObjects.instance.defaultValue.DEFAULT_DEFENSE;
        }
        return 0;
    }



    /// <summary>
    /// Sets the value of the given stat to the supplied value
    /// </summary>
    public void SetStatValue(StatEnum stat, float value)
    {
        // Each stat must go to the same dictionary GetStatValue reads it from. A value outside the
        // enum is ignored.
        switch (stat)
        {
            case StatEnum.HP:
            case StatEnum.FOOD:
            case StatEnum.OXYGEN:
                if (playerStats.ContainsKey(stat))
                {
                    playerStats[stat] = value;
                }
                else
                {
                    playerStats.Add(stat, value);
                }
                break;
            case StatEnum.MAX_HP:
            case StatEnum.MAX_FOOD:
            case StatEnum.ATTACK:
            case StatEnum.ATTACK_SPEED:
            case StatEnum.ATTACK_RANGE:
            case StatEnum.DEFENSE:
            case StatEnum.MAX_OXYGEN:
                if (itemsStats.ContainsKey(stat))
                {
                    itemsStats[stat] = value;
                }
                else
                {
                    itemsStats.Add(stat, value);
                }
                break;
        }
        
    }

    /// <summary>
    /// Take the dictionary of stats and add the amount of each stat to the current stats (only a shallow copy).
    /// If newStats has a stat that does not exist in this collection, it will be added
    /// </summary>
    public void SetStats(Dictionary<StatEnum, float> newStats)
    {
        // Resetting first keeps repeated calls from stacking: DEFAULT_HP 100 with +20 gives MAX_HP
        // 120 every time. Current HP, FOOD and OXYGEN are not reset, so an entry for them adds to
        // the live value.
        SetDefault();
        foreach (var stat in newStats.Keys)
        {
            var oldValue = GetStatValue(stat);
            oldValue += newStats[stat];
            SetStatValue(stat, oldValue);
        }
        // The int cast truncates, so any total under 1, such as 0.5, falls back to DEFAULT_ATTACK.
        if((int)GetStatValue(StatEnum.ATTACK) <= 0)
        {
            SetStatValue(StatEnum.ATTACK, ParseObjects.instance.defaultValue.DEFAULT_ATTACK);
        }
    }

    /// <summary>
    /// Получената характеристики от 
    /// одетых предметов (сумма характеристик всех предметов)
    /// </summary>
    /// <param name="eqipItems"></param>
    /// <returns></returns>
    public Dictionary<StatEnum, float> CalculateStats(List<PlayerItemsTemplate> eqipItems)
    {        
        // Sums through AddValueInDict, so an item value between -1 and 1 scales the running total
        // instead of adding to it. Item order therefore changes the result.
        var stats = new Dictionary<StatEnum, float>();        
        foreach (var item in eqipItems)
        {
            // Each item's figures already include the modifiers of the whole equipped set.
            var statsFromItem = CalculateStatsFromItem(eqipItems, item);
            foreach (var stat in statsFromItem.Keys)
            {
                AddValueInDict(stats, stat, statsFromItem[stat]);
            }
        }
        return stats;
    }
    /// <summary>
    /// Характеристики для конкретного предмета с учетом модификаторов одетых в данный момент 
    /// </summary>
    public float GetStatFromItem(List<PlayerItemsTemplate> eqipItems, PlayerItemsTemplate curItem, StatEnum stat)
    {
        float value = 0;
        var stats = CalculateStatsFromItem(eqipItems, curItem);
        if(stats.TryGetValue(stat, out value))
        {
            return value;
        }
        return value;
    }
    /// <summary>
    /// Характеристики для конкретного предмета с учетом модификаторов одетых в данный момент 
    /// </summary>
    public Dictionary<StatEnum, float> CalculateStatsFromItem(List<PlayerItemsTemplate> eqipItems, PlayerItemsTemplate curItem)
    {
        // Для одного предмета
        WeaponType type = curItem.itemInfo.type;
        // A modifier applies when it matches either the item's type or its name.
        string itemName = curItem.itemInfo.itemName;
        var stats = new Dictionary<StatEnum, float>();
        // Для каждого предмета получаем массив статов
        if (curItem.itemInfo.stats != null)
        {
            // Base stats go in before modifiers, and the order matters. A 0.5 modifier after a
            // base of 10 gives 5. The same 0.5 arriving first gives 1 × 0.5 + 10 = 10.5.
            foreach (var stat in curItem.itemInfo.stats)
            {
                AddValueInDict(stats, stat.name, stat.value);
            }
        }
        // Проверяем, не повлияло ли что-то на стат в наборе
        foreach (var eq in eqipItems)
        {
            // Every listed item is scanned, curItem too when it is in the list, so an item's own
            // modifiers can apply to itself.
            if (eq.itemInfo.stats_modify != null)
            {
                foreach (var stat_modify in eq.itemInfo.stats_modify)
                {
                    if (stat_modify.CanModifyType(type) || stat_modify.CanModifyItem(itemName))
                    {
                        AddValueInDict(stats, stat_modify.name, stat_modify.value);
                    }
                }
            }
        }
        return stats;
    }

    /// <summary>
    /// A value of magnitude up to 1 multiplies and a larger one adds. A new key starts at 1 for a
    /// multiplier and at 0 for an addend, e.g. 20 then 0.5 gives 10. So 1 and -1 scale rather than
    /// add, and 0 zeroes the stat.
    /// </summary>
    private void AddValueInDict(Dictionary<StatEnum, float> dict, StatEnum name, float value)
    {
        if (!dict.ContainsKey(name))
        {
            dict.Add(name, Mathf.Abs(value) <= 1 ? 1 : 0);
        }
        dict[name] = Mathf.Abs(value) <= 1 ? 
            dict[name] * value 
            : dict[name] + value;
    }

    public override string ToString()
    {
        string text = "Player stats \n";
        foreach (var stat in itemsStats.Keys)
        {
            text += string.Format("{0} {1} \n", stat, itemsStats[stat]);
        }
        foreach (var stat in playerStats.Keys)
        {
            text += string.Format("{0} {1} \n", stat, playerStats[stat]);
        }
                
        return text;

    }
}
