using System;

/// <summary>
/// One of the three villagers of an adventure level; the name is set by the scene, the found flags
/// by GameManager.
/// </summary>
[Serializable]
public class Villager
{
    public string villagerName;

    /// <summary>
    /// Found during this run of the level.
    /// </summary>
    public bool foundVillager;

    /// <summary>
    /// Found on an earlier run, read from the save data when the level loads.
    /// </summary>
    public bool savedFoundVillager;
}
