using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A generated room. SetRoom fills it from its config; when a player walks in it becomes the
/// player's curentRoom and opens: doors open, its enemies wake. For the local player it is also
/// drawn on the minimap and the rooms beside it are switched on.
/// </summary>
public class ProceduralRoom : MonoBehaviour
{
    public Leaf leaf;
    public EnviermentRoom roomSetting;
    public List<Transform> lootObject = new List<Transform>();
    public List<Transform> enemyOnRoom = new List<Transform>();
    public bool isOpened;
    ProceduralDoor[] doors = new ProceduralDoor[0];

    /// <summary>
    /// The start room (indexConfig 0) gets no enemies, the end room (1) the boss on a boss floor
    /// in place of its exit. Enemies and loot are made by the master client only, over the network
    /// when in a room.
    /// </summary>
    public void SetRoom(Leaf leaf, RoomConfig config)
    {
        this.leaf = leaf;
        roomSetting = new EnviermentRoom();
        roomSetting.config = config;
        leaf.roomContainer.completly = true;
        doors = GetComponentsInChildren<ProceduralDoor>();

        ProceduralGenerate generate = Core.proceduralGenerate;
        int index = leaf.roomContainer.indexConfig;
        bool boss = index == 1 && generate.bossFloor;
        if (config.exitPref != null && !boss)
        {
            Spawn(config.exitPref, transform.position, null);
        }

        if (PhotonNetwork.inRoom && !PhotonNetwork.isMasterClient) return;
        int count = 0;
        if (config.lootPrefs.Length > 0)
        {
            count = config.countLoot.GetInt();
        }
        for (int i = 0; i < count; i++)
        {
            lootObject.Add(Spawn(config.lootPrefs[Random.Range(0, config.lootPrefs.Length)], RandomPoint(), "Loot/").transform);
        }

        if (boss)
        {
            AddEnemy(generate.boss, transform.position);
        }
        else if (index != 0 && generate.enemySet.Count > 0)
        {
            EnemyCount set = generate.enemySet[generate.GetRandomSetEnemy()];
            count = set.count.GetInt();
            for (int i = 0; i < count; i++)
            {
                AddEnemy(set.enemies[Random.Range(0, set.enemies.Length)], RandomPoint());
            }
        }
    }

    void AddEnemy(GameObject prefab, Vector3 position)
    {
        GameObject enemy = Spawn(prefab, position, "Enemy/");
        enemy.GetComponent<Enemy>().curentRoom = this;
        enemyOnRoom.Add(enemy.transform);
        enemy.SetActive(false);
    }

    GameObject Spawn(GameObject prefab, Vector3 position, string folder)
    {
        GameObject obj;
        if (folder != null && PhotonNetwork.inRoom)
        {
            obj = PhotonNetwork.InstantiateSceneObject(folder + prefab.name, position, Quaternion.identity, 0, null);
        }
        else
        {
            obj = Instantiate(prefab, position, Quaternion.identity);
        }
        obj.transform.SetParent(transform);
        return obj;
    }

    Vector3 RandomPoint()
    {
        float tile = Core.proceduralGenerate.offsetTile;
        float x = (leaf.position.x + Random.Range(0f, leaf.width - 1)) * tile;
        float z = (leaf.position.y + Random.Range(0f, leaf.height - 1)) * tile;
        return new Vector3(x, 0, z);
    }

    void Update()
    {
        Check(Core.player);
        if (Core.onlineGame != null)
        {
            foreach (PlayerInfo info in Core.onlineGame.playersInfo)
            {
                Check(info.player);
            }
        }
    }

    void Check(Player player)
    {
        if (player == null || player.curentRoom == this || !Inside(player.transform.position)) return;
        player.curentRoom = this;
        Open();
        if (player != Core.player) return;
        if (Core.hud != null)
        {
            MapMenu map = Core.hud.GetComponentInChildren<MapMenu>(true);
            if (map != null)
            {
                map.AddRoom(this);
            }
        }
        Core.proceduralGenerate.ActiveNearRoom(this);
    }

    // Inside the walls, or up to a unit outside them, so a player at a closed door gets in.
    bool Inside(Vector3 point)
    {
        float tile = Core.proceduralGenerate.offsetTile;
        Vector3 center = transform.position;
        return Mathf.Abs(point.x - center.x) < (leaf.width * tile) / 2 + 1
            && Mathf.Abs(point.z - center.z) < (leaf.height * tile) / 2 + 1;
    }

    void Open()
    {
        if (isOpened) return;
        isOpened = true;
        OpenFakeDoors();
        foreach (Transform enemy in enemyOnRoom)
        {
            enemy.gameObject.SetActive(true);
        }
    }

    public Vector3[] GetPointsExit()
    {
        Vector3[] points = new Vector3[doors.Length];
        for (int i = 0; i < doors.Length; i++)
        {
            points[i] = doors[i].transform.position;
        }
        return points;
    }

    public void OpenFakeDoors()
    {
        foreach (ProceduralDoor door in doors)
        {
            door.Open();
        }
    }

    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }
}
