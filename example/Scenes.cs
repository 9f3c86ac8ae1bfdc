// The scene builders of the start: Start (the core), Store (the home shelter), Map (the world map), Tutorial.
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("Start", Start);
        SceneManager.Register("Store", Store);
        SceneManager.Register("Map", Map);
        SceneManager.Register("Tutorial", Tutorial);
    }

    // The GameManager and its core children; it loads the save and goes on to the saved scene.
    static void Start()
    {
        var gm = Obj("GameManager").Add<GameManager>();
        gm.playerPrefab = Hud.player;
        var t = gm.transform;
        var p = Obj("PlayerInformationStatic", t);
        var backpack = p.Add<PlayerInventory>();
        backpack.nameShow = "Backpack";
        backpack.maxWeigth = backpack._defoltWeight;
        var mail = p.Add<SevedObjectInventory>();
        mail.idObject = "mail";
        mail.maxWeigth = 1000;
        var pis = p.Add<PlayerInformationStatic>();
        pis.NewGame();
        pis.healthUpAbility = new HealthUpAbility();
        pis.armorUpAbility = new ArmorUpAbility();
        pis.armorBrokerUpAbility = new ArmorBrokerUpAbility();
        pis.speedUpAbility = new SpeedUpAbility();
        pis.rollingUpAbility = new RollingUpAbility();
        pis.enduranceUpAbility = new EnduranceUpAbility();
        pis.probilityDropUpAbility = new ProbilityDropUpAbility();
        pis.jewAbility = new JewAbility();
        pis.weightUpAbility = new MaxWeightUpAbility();
        pis.weaponDawnAbility = new StatusWeaponDawnAbility();
        pis.damageRandeUpAbility = new DamageUpAbility();
        pis.damageMeleeeUpAbility = new DamageUpAbility();

        var sm = Obj("SoundManager", t).Add<SoundManager>();
        sm.audioMusic = Obj("Music", sm.transform).Add<AudioSource>();
        sm.audioSound = Obj("Sound", sm.transform).Add<AudioSource>();
        sm.audioMusic.playOnAwake = false;
        sm.misucMix = Sound("music", 60);
        sm.audioRolling = Sound("rolling");
        sm.open = Sound("open");
        sm.tap = Sound("tap");
        sm.close = Sound("close");
        sm.alarm = Sound("alarm");
        sm.breakItem = Sound("break");
        sm._sound = sm._music = 1;

        // The item catalogue, as the engine would load the item assets.
        var inv = Obj("InventoryScript", t).Add<InventoryScript>();
        var items = JsonDocument.Parse(Resources.Load<TextAsset>("items").text).RootElement.GetProperty("items");
        inv.allItems = items.EnumerateArray().Select(e =>
        {
            var item = ScriptableObject.CreateInstance<ItemObject>();
            JsonUtility.FromJsonOverwrite(e.GetRawText(), item);
            item.sprite = Blank;
            Prefabs.Item(item);
            return item;
        }).ToArray();

        Obj("ADSManager", t).Add<ADSManager>();
        Obj("PurchaseManager", t).Add<PurchaseManager>();
        Obj("SocialPlatforms", t).Add<TORVOROSocialPlatforms>();
    }

    // Where the player appears: one point per scene the player may come from ("" for any other).
    public static void Spawn(params (string lastScene, Vector3 pos)[] points)
    {
        var s = Obj("SpawnPlayer").Add<SpawnPlayer>();
        s.pointsSpawn = points.Select(p => new SpawnPlayer.PointSpawn
        {
            point = Obj("Point" + p.lastScene, s.transform, p.pos).transform,
            lastScene = p.lastScene
        }).ToArray();
    }

    // A world object the player uses when near (outlined while offered).
    public static T Usable<T>(string name, Vector3 pos) where T : Component
    {
        var go = Obj(name, null, pos);
        go.Add<Outline>().enabled = false;
        return go.Add<T>();
    }

    // The home shelter: spawn points, HUD, the TV, the online box and the exit to the map.
    static void Store()
    {
        Spawn(("", Vector3.zero), ("Map", new Vector3(0, 0, 7)));
        Hud.Canvas();
        var tv = Obj("TV", null, new Vector3(-6, 0, 2));
        Sphere(tv, 2.5f);
        tv.Add<Outline>().enabled = false;
        tv.Add<FastItemGenerateConfig>().items = new[] { 0, 8, 14, 20, 32, 44, 60, 61 }
            .Select(i => new FastItemGenerate { index = i, probability = i > 50 ? 10 : 40, maxCount = 3 }).ToList();
        var ad = tv.Add<RevardedVideo>();
        ad.onGifts = new UnityEvent();
        ad.onGifts.AddListener(tv.Add<WatchTV>().GetGift);
        Usable<OnlineBox>("OnlineBox", new Vector3(6, 0, 2));
        Usable<MoveTo>("Exit", new Vector3(0, 0, 10)).nameLevel = "Map";
    }

    // The world map: the shelters (home and the first bunker open, the others behind the bosses' keys), its camera and panel.
    static void Map()
    {
        Obj("EventSystem").Add<EventSystem>();
        var cam = Obj("Main Camera", null, new Vector3(0, 30, 0));
        cam.tag = "MainCamera";
        cam.Add<Camera>();
        var move = cam.Add<CameraMoveMap>();
        move.minXAndY = new Vector2(-30, -30);
        move.maxXAndY = new Vector2(30, 30);
        var maps = new (string name, string scene, string key, int level, int x, int z)[] { ("Home", "Store", "", 1, 0, 0), ("Bunker 1", "Bunker1", "", 3, 12, 6), ("Bunker 2", "Bunker2", "shelter236", 3, -12, 14),
            ("Bunker 3", "Bunker3", "shelter334", 3, 20, 20), ("Bunker 4", "Bunker4", "shelter489", 1, -20, -12) }.Select(m =>
        {
            var s = Obj(m.scene, null, new Vector3(m.x, 0, m.z)).Add<ShelterMap>();
            Box(s.gameObject, new Vector3(3, 3, 3));
            s.shelterName = m.name;
            s.scene = m.scene;
            s.key = m.key;
            s.level = m.level;
            s.spriteLogo = Named("logo");
            s.spriteBlocked = Named("blocked");
            s.spritBg = Blank;
            return s;
        }).ToArray();

        var c = Ui("Canvas", null);
        c.Add<Canvas>();
        var ui = c.Add<MapUI>();
        ui.maps = maps;
        ui.cameraTr = cam.transform;
        ui.spriteCurent = Named("current");
        ui.sritePref = UiPrefab("Marker");
        ui.sritePref.Add<Image>();
        ui.spritesShelterTr = Ui("Markers", c.transform).transform;
        Area<DragArea>(c.transform, "Drag").axis = "CameraMove";
        Btn(c.transform, "Exit", ui.Exit);
        ui.WaitingPlayer = Ui("WaitingPlayer", c.transform, false);
        Label(ui.WaitingPlayer.transform, "Text", "Waiting for the host");
        var d = ui.dialogueShelter = Ui("Dialogue", c.transform, false).Add<DialogueShelterMap>();
        d.nameShelter = Label(d.transform, "Name");
        d.bg = Img(d.transform, "Background");
        d.levels = Enumerable.Range(1, 3).Select(i => Label(d.transform, "Level" + i, "Floor " + i).gameObject).ToArray();
        Btn(d.transform, "Go", d.Go);
        Btn(d.transform, "Exit", d.Exit);
    }

    // The training scene: the Tutorial object, its target, its level-up hint, the HUD with the way out.
    static void Tutorial()
    {
        Spawn(("", Vector3.zero));
        var ui = Hud.Canvas();
        ui.ExitBunkerBtn.SetActive(true);
        var hint = Ui("TutorialLevelUp", ui.transform, false);
        Label(hint.transform, "Text", "Level up! Spend the point in the abilities menu");
        Btn(hint.transform, "Ok", () => hint.SetActive(false));
        Obj("Tutorial").Add<Tutorial>().levelUp = hint;
        // A preview of the controls' icons.
        Ui("Controls", ui.transform).Add<IconPreview>().icons = new[] { "Move", "Attack", "Roll", "Use" }.Select(Named).ToArray();
        var target = Obj("Target", null, new Vector3(0, 0, 6));
        target.tag = "Enemy";
        Capsule(target);
        target.Add<TutorialEnemy>();
    }
}

// Filled by example/Prefabs.cs: RegisterPrefabs makes the prefabs (items, enemies, bosses, loot bag, containers, bullet,
// grenade) and registers the network ones with Resources; SetItem gives a catalogue item its world prefab (and a weapon its
// bullet and effects).
public static partial class Prefabs
{
    static partial void RegisterPrefabs();
    static partial void SetItem(ItemObject item);
    public static void Register() => RegisterPrefabs();
    public static void Item(ItemObject item) => SetItem(item);
}

// Filled by example/Bunker.cs: RegisterScenes registers the builders of the bunker floors.
public static partial class Bunker
{
    static partial void RegisterScenes();
    public static void Register() => RegisterScenes();
}
