using System;
using UnityEngine;

/// <summary>
/// What fills a room: its loot containers and the exit placed in its centre (the way out in the
/// start room, the Teleport to the next floor in the end room).
/// </summary>
[CreateAssetMenu(fileName = "RoomConfig", menuName = "Room config", order = 2)]
public class RoomConfig : ScriptableObject
{
    public Sprite spriteOnMap;
    public GameObject exitPref;
    public GameObject[] lootPrefs = new GameObject[0];
    public Count countLoot = new Count(1, 3);
}

[Serializable]
public class EnviermentRoom
{
    public RoomConfig config;
    public int probability;
    public bool once;
}

/// <summary>One set of enemies for a room: prefabs picked at random, how many.</summary>
[Serializable]
public class EnemyCount
{
    public GameObject[] enemies;
    public Count count = new Count(1, 3);
}
