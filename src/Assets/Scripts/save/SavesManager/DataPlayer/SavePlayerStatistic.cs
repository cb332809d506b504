/*
 * Serializable mirror of PlayerStatistic. The constructor copies from a live statistic and
 * GetStatistic copies back, field by field.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SavePlayerStatistic
{
    public long time;
    public int daysCount;
    public int Deads;
    public int Kills;
    public int Builds;
    public int CraftItem;
    public float GetDamage;
    public int ShootCount;
    /// <summary>
    /// These dictionaries start empty here. Both the constructor and GetStatistic assign them by
    /// reference, so the live statistic and this object share the same dictionary instances, while
    /// the numeric fields are copied.
    /// </summary>
    public Dictionary<int, int> KillsDict = new Dictionary<int, int>();
    public Dictionary<string, int> CreateDict = new Dictionary<string, int>();
    public Dictionary<int, int> ResourcesDict = new Dictionary<int, int>();

    public SavePlayerStatistic()
    {
    }

    public SavePlayerStatistic(PlayerStatistic statistic)
    {
        time = statistic.time;
        daysCount = statistic.daysCount;
        Deads = statistic.Deads;
        Kills = statistic.Kills;
        Builds = statistic.Builds;
        CraftItem = statistic.CraftItem;
        GetDamage = statistic.GetDamage;
        ShootCount = statistic.ShootCount;
        KillsDict = statistic.KillsDict;
        CreateDict = statistic.CreateDict;
        ResourcesDict = statistic.ResourcesDict;
    }

    /// <summary>
    /// Returns a new PlayerStatistic on each call, but its dictionaries are this object's own
    /// instances.
    /// </summary>
    public PlayerStatistic GetStatistic()
    {
        PlayerStatistic statistic = new PlayerStatistic();
        statistic.time = time;
        statistic.daysCount = daysCount;
        statistic.Deads = Deads;
        statistic.Kills = Kills;
        statistic.Builds = Builds;
        statistic.CraftItem = CraftItem;
        statistic.GetDamage = GetDamage;
        statistic.ShootCount = ShootCount;
        statistic.KillsDict = KillsDict;
        statistic.CreateDict = CreateDict;
        statistic.ResourcesDict = ResourcesDict;
        return statistic;
    }
}
