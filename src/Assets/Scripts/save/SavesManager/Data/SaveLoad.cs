/*
 * Holds all player and world state for one save slot and is written by SaveController as a single
 * BinaryFormatter graph. The setter helpers turn live game objects into serializable forms: items
 * become SavePlayerItems, the cycle DateTime becomes a binary long, and weather is copied field by
 * field. Dictionaries such as buildings are stored by reference, so the save contains whatever
 * they hold when it is serialized. GetStatistic supplies a statistic even when playerStatistic is
 * null by building one from the flat counters.
 */
using System;
using System.Collections.Generic;
using Survival.Interface.Game.Quests;
using Survival.Interface.Game.Tutorial;
using UnityEngine;
using Survival.Building;

[Serializable]
public class SaveLoad
{
    public bool IsPixelMod;
    public SerializableVector3 bedPosition;
    public SerializableVector3 playerPosition, diePosition = Vector3.zero;
    public SerializableQuaternion playerRotation;

    public SavePlayerPet playerPet = new SavePlayerPet();
    public SavePlayerPetCollection petCollection = new SavePlayerPetCollection();

    public List<SavePlayerItems> PlayerItems;
    public int[] fastItems;

    public PlayerSkill[] playerSkills;
    /// <summary>
    /// Never written to disk, so it is null after loading. Saved stats travel in playerStatsArray.
    /// </summary>
    [NonSerialized] public float[] playerStats;
    public int BagSize;
    public long time;
    public long Cycle;
    public SaveWeather Weather;

    public bool isFirst;

    //Tutorial
    public bool TutorialQuest = true;
    /// <summary>
    /// -1 is the starting value for a new SaveLoad.
    /// </summary>
    public int TutorialStep = -1;
    public AppleQuestTutorialStep AppleQuestTutorialStep = AppleQuestTutorialStep.None;
    public EnergyQuestTutorialStep EnergyQuestTutorialStep = EnergyQuestTutorialStep.None;
    public RopeQuestTutorialStep RopeQuestTutorialStep = RopeQuestTutorialStep.None;
    public BonfireQuestTutorialStep BonfireQuestTutorialStep = BonfireQuestTutorialStep.None;
    public HuntQuestTutorialStep HuntQuestTutorialStep = HuntQuestTutorialStep.None;
    public DinoQuestTutorialStep DinoQuestTutorialStep = DinoQuestTutorialStep.None;

    public int Deads, Kills, Builds, DaysCount, CraftItem;

    public SavePlayerStatistic playerStatistic = new SavePlayerStatistic();

    public bool QuestFirstLook = false;

    public SavePlayerStats playerStatsArray = new SavePlayerStats();

    public List<QuestProgress> questProgress;

    public List<ResourceDespawed> despawnResource;
    public List<ResourceDespawed> despawnAnimals;
    public List<ResourceDespawed> despawnBuilding;
    public List<ResourceDespawed> despawnChest;

    public Dictionary<int, ChestInteract> interactChest;

    public Dictionary<int, BuildingTemplate> buildings;

    public Dictionary<int, DropBox> boxs;
    public Dictionary<int, DropBox> chests;

    public SaveGameDifficult gameDifficult;

    public void SetPlayer(Vector3 pos, Quaternion rotat)
    {
        playerPosition = pos;
        playerRotation = rotat;
    }

    /// <summary>
    /// Rebuilds the list on each call. Each source item must have a non-null itemInfo, because the
    /// template id comes from itemInfo.itemId.
    /// </summary>
    public void SetPlayerItems(List<PlayerItemsTemplate> Items)
    {
        PlayerItems = new List<SavePlayerItems>();
        foreach (var item in Items)
        {
            var savedItem = new SavePlayerItems();
            savedItem.itemTemplateId = item.itemInfo.itemId;
            savedItem.itemObjectId = item.itemObjectId;
            savedItem.itemCount = item.itemCount;
            savedItem.itemDurability = item.itemDurability;
            savedItem.isEquipped = item.isEquipped;
            PlayerItems.Add(savedItem);
        }
    }

    public void SetCycle(DateTime cycle)
    {
        // ToBinary keeps the DateTimeKind, and DateTime.FromBinary turns the value back into the
        // same DateTime.
        Cycle = cycle.ToBinary();
    }

    /// <summary>
    /// Reads the weather and its rainController, so both must be set. A new SaveWeather replaces
    /// any earlier one.
    /// </summary>
    public void SetWeather(TOD_Weather weather)
    {
        var sw = new SaveWeather();
        sw.Clouds = weather.Clouds;
        sw.Weather = weather.Weather;
        sw.timer = weather.timer;
        sw.isRainNow = weather.isRainNow;
        sw.changeWeather = weather.changeWeather;
        sw.countWeather = weather.countWeather;
        sw.rainRangeIntensity = weather.rainController.Intensity;
        sw.rainintensity = weather.rainController.intensity;
        sw.rainFogRange = weather.rainController.FogRange;
        Weather = sw;
    }

    public void SetBuildings(Dictionary<int, BuildingTemplate> buildings)
    {
        // Stores the caller's dictionary itself, so later changes to it show up in the next
        // serialization.
        this.buildings = buildings;
    }

    /// <summary>
    /// Returns a new PlayerStatistic on each call. When playerStatistic is null, one is built from
    /// time, DaysCount, Deads, Kills, Builds and CraftItem and kept in the field; GetDamage,
    /// ShootCount and the dictionaries then keep their defaults of zero and empty.
    /// </summary>
    public PlayerStatistic GetStatistic()
    {
        if (playerStatistic != null)
            return playerStatistic.GetStatistic();

        playerStatistic = new SavePlayerStatistic();
        playerStatistic.time = time;
        playerStatistic.daysCount = DaysCount;
        playerStatistic.Deads = Deads;
        playerStatistic.Kills = Kills;
        playerStatistic.Builds = Builds;
        playerStatistic.CraftItem = CraftItem;
        return playerStatistic.GetStatistic();
    }

    /// <summary>
    /// Save uses this as the played-time value for a cloud save.
    /// </summary>
    public long GetStatisticTime()
    {
        return GetStatistic().time;
    }
}
