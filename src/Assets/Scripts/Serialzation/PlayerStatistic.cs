/*
 * Keeps the player's play statistics and mirrors each change into the GPGSLogin values. Most
 * counters follow one rule: the GPGSLogin value takes the local count when that is larger, and
 * otherwise grows by the same step. The global value therefore never falls and moves on every
 * event. For example, local Kills 3 and GPGSLogin.Kills 10 give 11. Per-type dictionaries keep
 * separate counts, and the full count is passed to the achievement updates.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// Serializable game statistic
/// </summary>
public class PlayerStatistic
{
    public long time;
    public int daysCount;
    public int Deads = 0;
    public int Kills = 0;
    public Dictionary<int, int> KillsDict = new Dictionary<int, int>();
    public int Builds = 0;
    public int CraftItem = 0;
    public Dictionary<string, int> CreateDict = new Dictionary<string, int>();
    public Dictionary<int, int> ResourcesDict = new Dictionary<int, int>();
    public float GetDamage = 0;
    public int ShootCount = 0;
    public PlayerStatistic()
    {
    }
    /// <summary>
    /// Add death one time
    /// </summary>
    public void AddDeads()
    {
        // The damage total resets on each death, so the 5000-damage achievement in AddDamage
        // counts damage within a single life.
        GetDamage = 0;
        Deads++;
        GPGSLogin.Deads = (Deads > GPGSLogin.Deads) ? Deads : GPGSLogin.Deads + 1;
    }
    /// <summary>
    /// Added killed animal one time
    /// </summary>
    /// <param name="type">Type of the killed animal</param>
    public void AddKills(int type)
    {
        Kills++;
        GPGSLogin.Kills = (Kills > GPGSLogin.Kills) ? Kills : GPGSLogin.Kills + 1;
        // The first kill of a type starts its count at 1; later kills increment it.
        if (!KillsDict.ContainsKey(type))
        {
            KillsDict.Add(type, 1);
        }
        else
        {
            KillsDict[type]++;
        }
        GPGSLogin.UpdateAchivmentKillsTypeCount(type, KillsDict[type]);
    }
    public void AddResources(int type)
    {
        if (!ResourcesDict.ContainsKey(type))
        {
            ResourcesDict.Add(type, 1);
        }
        else
        {
            ResourcesDict[type]++;
        }
        GPGSLogin.UpdateAchivmentResourcesTypeCount(type, ResourcesDict[type]);
    }
    /// <summary>
    /// Added building one time
    /// </summary>
    public void AddBuilds()
    {
        Builds++;
        GPGSLogin.Builds = (Builds > GPGSLogin.Builds) ? Builds : GPGSLogin.Builds + 1;
    }
    /// <summary>
    /// Added bullet one time
    /// </summary>
    public void AddShoot()
    {
        ShootCount++;
        GPGSLogin.ShootCount = (ShootCount > GPGSLogin.ShootCount) ? ShootCount : GPGSLogin.ShootCount + 1;
    }
    /// <summary>
    /// Added craft item one time
    /// </summary>
    public void AddCraftItem(string name, int count)
    {
        CraftItem += count;
        // Follows the same rule, but steps by count instead of 1.
        GPGSLogin.CraftItem = (CraftItem > GPGSLogin.CraftItem) ? CraftItem : GPGSLogin.CraftItem + count;
    }
    public void AddCreateDict(string name, int count)
    {
        // A null name is ignored; otherwise the whole dictionary is passed to the achievement
        // update.
        if (name == null)
        {
            return;
        }
        if (!CreateDict.ContainsKey(name))
        {
            CreateDict.Add(name, count);
        }
        else
        {
            CreateDict[name] += count;
        }
        GPGSLogin.UpdateAchivmentCreateItem(CreateDict);
    }
    
    /// <summary>
    /// Added play day one time 
    /// </summary>
    public void AddDay()
    {
        daysCount++;
        // Day is only raised to match, never incremented past the local count.
        if (daysCount > GPGSLogin.Day)
        {
            GPGSLogin.Day = daysCount;
        }
    }
    /// <summary>
    /// Added play time
    /// </summary>
    public void AddTime(long delta)
    {
        time += delta;
        // Example: time 150 gives 2.5 minutes. With TimeM 1, newMinutes is 1.5, so TimeM becomes 2
        // and the half minute waits for later calls.
        float minutes = time / 60.0f;
        var newMinutes = (minutes - GPGSLogin.TimeM);
        if (newMinutes >= 1)
        {
            GPGSLogin.TimeM += (int)newMinutes;
        }
    }
    public void AddDamage(float dmg)
    {
        GetDamage += dmg;
        // Once the total reaches 5000, every later call updates the achievement again until
        // AddDeads resets the total.
        if (GetDamage >= 5000)
        {
            GPGSLogin.UpdateAchivmentGetDamage();
        }
    }
}
