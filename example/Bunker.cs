// The one builder of every bunker floor: the generator with its pieces, room configs, enemy sets and boss, the HUD;
// the player appears at the way out that the start room gets.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using static Build;

public static partial class Bunker
{
    static GameObject floor, ground, wall, door;
    static RoomConfig start, end;
    static RoomConfig[] rooms;

    static partial void RegisterScenes()
    {
        floor = Prefab("Floor");
        ground = Prefab("Ground");
        wall = Prefab("Wall");
        Box(wall, new Vector3(4, 3, 0.4f), false, new Vector3(0, 1.5f, 0));
        door = Prefab("Door");
        var leaf = Obj("Leaf", door.transform);
        Box(leaf, new Vector3(4, 3, 0.3f), false, new Vector3(0, 1.5f, 0));
        leaf.Add<ProceduralDoor>();

        // The way out (MoveTo to the generator's nameLevelStart) holds the point where the player appears.
        var exit = Prefab("Exit");
        exit.Add<Outline>().enabled = false;
        exit.Add<MoveTo>();
        var spawn = Obj("SpawnPlayer", exit.transform).Add<SpawnPlayer>();
        spawn.pointsSpawn = new[] { new SpawnPlayer.PointSpawn { point = Obj("Point", spawn.transform, new Vector3(4, 0, 4)).transform, lastScene = "" } };

        // The teleport to the next floor asks first (NextFloorMenu); its door opens as the player comes near.
        var tp = Prefab("Teleport");
        tp.layer = 2;
        Sphere(tp, 1.5f);
        var t = tp.Add<Teleport>();
        t.ask = t.nextTeleport = true;
        var d = Obj("Door", tp.transform, new Vector3(0, 0, -2));
        d.layer = 2;
        Box(d, new Vector3(3, 3, 0.3f), false, new Vector3(0, 1.5f, 0));
        t.door = d.Add<ProceduralDoor>();

        start = Room(exit, 1, 2, "Box");
        end = Room(tp, 1, 3, "Locker");
        rooms = new[] { Room(null, 2, 5, "Box"), Room(null, 1, 3, "Box", "Locker"), Room(null, 0, 0) };
        rooms[1].spriteOnMap = start.spriteOnMap = end.spriteOnMap = Blank;

        const string zombies = "SimpleZombie,BoomerZombie", raiders = "SimpleRaider,LowRaider";
        Floor("Bunker1", "Bunker 1. Floor 1", "Bunker1_2", null, "SimpleZombie", zombies);
        Floor("Bunker1_2", "Bunker 1. Floor 2", "BossZombie", null, zombies, "SpitterBoomerZombie,SimpleZombie");
        Floor("BossZombie", "Bunker 1. Boss", "Map", "BossZombie", zombies);
        Floor("Bunker2", "Bunker 2", "BossRaider", null, "SimpleRaider", raiders, "HighRaider,LowRaider");
        Floor("BossRaider", "Bunker 2. Boss", "Map", "BossRaider", raiders);
        Floor("Bunker3", "Bunker 3", "BossMutant", null, "JumperMutant", "JumperMutant,SpitterBoomerZombie");
        Floor("BossMutant", "Bunker 3. Boss", "Map", "BossMutant", "JumperMutant");
        Floor("Bunker4", "Bunker 4", "Bunker4", null, zombies + ",SpitterBoomerZombie", "JumperMutant", raiders + ",HighRaider");
    }

    static RoomConfig Room(GameObject exit, int min, int max, params string[] loot)
    {
        var c = ScriptableObject.CreateInstance<RoomConfig>();
        c.exitPref = exit;
        c.lootPrefs = loot.Select(l => Resources.Load<GameObject>("Loot/" + l)).ToArray();
        c.countLoot = new Count(min, max);
        return c;
    }

    // A floor: its banner name, the scene after its teleport (or, on a boss floor, after the exit button), its boss, its
    // enemy sets (comma separated prefab names).
    static void Floor(string scene, string title, string next, string boss, params string[] sets)
    {
        SceneManager.Register(scene, () =>
        {
            Hud.Canvas();
            var go = Obj("ProceduralGenerate");
            go.Add<PhotonView>();
            go.Add<NavMeshSurface>();
            var g = go.Add<ProceduralGenerate>();
            g.nameLevel = title;
            g.nameLevelStart = "Map";
            g.nextFloor = next;
            g.bossFloor = boss != null;
            if (boss != null)
                g.boss = Resources.Load<GameObject>("Enemy/" + boss);
            g.maps = boss != null ? new ProceduralGenerate.Count(4, 6, new Point(2, 3)) : new ProceduralGenerate.Count(7, 9, new Point(3, 3));
            g.planePref = g.planeOnWallPref = g.planeOnAnglePref = floor;
            g.groundPref = ground;
            g.wallPrefs = new[] { wall };
            g.doorPref = door;
            g.offsetTile = 4;
            g.offsetLeafs = 8;
            g.offsetWall = 2;
            g.startRoomConfig = start;
            g.endRoomConfig = end;
            g.roomConfigs = rooms.Select((r, i) => new EnviermentRoom { config = r, probability = 50 - i * 15, once = i == 1 }).ToList();
            g.enemySet = sets.Select(s => new EnemyCount
            {
                enemies = s.Split(',').Select(e => Resources.Load<GameObject>("Enemy/" + e)).ToArray(),
                count = new Count(1, 4)
            }).ToList();
        });
    }
}
