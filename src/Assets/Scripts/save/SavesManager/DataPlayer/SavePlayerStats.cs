/*
 * Serializable holder for the player's stat dictionary. The reference is shared with PlayerStats
 * both ways, and it stays null when built with the parameterless constructor.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SavePlayerStats
{
    public Dictionary<StatEnum, float> playerStats;
    
    public SavePlayerStats()
    {
    }

    public SavePlayerStats(PlayerStats stats)
    {
        playerStats = stats.playerStats;
    }

    public PlayerStats Get()
    {
        PlayerStats pStats = new PlayerStats();
        pStats.playerStats = playerStats;
        return pStats;
    }
}
