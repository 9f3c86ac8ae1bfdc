/*
 * Keeps the player's live state (vitals, coins, level progress, run counters, ability levels and
 * opened shelters) and turns it into a serializable GameState that is saved and loaded through a
 * JsonController built from key and password. Each frame UpdateState drains food and water, and
 * while either is empty it takes health from the player. PlusScore feeds LevelUp, which carries
 * surplus score over and recomputes the threshold. Saving snapshots the component into a
 * PlayerStatic through GameState.Update. Loading writes that snapshot back through
 * PlayerStatic.Load, which also picks the scene to enter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PlayerInformationStatic : MonoBehaviour {
    public static readonly string key = "GameState";
    public static readonly string password = "SAVE_PASSWORD_PLACEHOLDER";
    [SerializeField] public string nickName = string.Empty;
    public bool isGod;
    /// <summary>
    /// Shared save state, replaced by LoadFile and written by SaveLocal; SaveLocal does nothing
    /// while it is null.
    /// </summary>
    public static GameState gameState;
    public float health;
    /// <summary>
    /// These SafeFloat and SafeInt stats are changed by building new instances from their Value, as
    /// NewGame, AddReading and UpdateState do.
    /// </summary>
    public SafeFloat maxHealth;
    public SafeFloat food;
    public SafeFloat water;
    public SafeInt coins;
    [SerializeField] public int defibrillator;
    [Header("Status")]
    [SerializeField] public int countKills;
    [SerializeField] public float timeAlive;
    [SerializeField] public int countItems;
    [SerializeField] public int countScore;
    [SerializeField] public bool tutorialCompleted;

    [Header("Level Information")]
    public SafeInt level;
    public SafeInt score;
    /// <summary>
    /// Score needed for the next level, set from GetScoreNextLevel by LevelUp and by
    /// PlayerStatic.Load; NewGame does not set it.
    /// </summary>
    public int scoreNextLevel;
    public SafeInt ability;
    /// <summary>
    /// Boost expiry as text, written by SetBoostTime and read with DateTime.Parse; an empty string
    /// means no boost.
    /// </summary>
    [SerializeField] public string boostTime;

    /// <summary>
    /// Amount per second that food and water drop; the same amount per second comes off health
    /// while the matching stat is at zero.
    /// </summary>
    public float food_factor = 0.1f, water_factor = 0.1f;
    #region Abilities
    [Header("Abilities")]
    //--Health
    [Header("Health")]
    public HealthUpAbility healthUpAbility;
    public ArmorUpAbility armorUpAbility;
    public ArmorBrokerUpAbility armorBrokerUpAbility;
    //--Speed
    [Header("Speed")]
    public SpeedUpAbility speedUpAbility;
    public RollingUpAbility rollingUpAbility;
    public EnduranceUpAbility enduranceUpAbility;
    //--Survival
    [Header("Survival")]
    public ProbilityDropUpAbility probilityDropUpAbility;
    public JewAbility jewAbility;
    public MaxWeightUpAbility weightUpAbility;
    //--Weapon
    [Header("Weapon")]
    public StatusWeaponDawnAbility weaponDawnAbility;
    public DamageUpAbility damageRandeUpAbility;
    public DamageUpAbility damageMeleeeUpAbility;
    #endregion

    [Header("Shelters")]
    public List<bool> sheltersOpened = new List<bool>();

    /// <summary>
    /// Base and per-level step of the threshold formula in GetScoreNextLevel.
    /// </summary>
    [SerializeField] int s1 = 200;
    [SerializeField] float d = 10;
    [SerializeField] public float[] damage
    {
        get
        {
            return inventory.Damage();
        }
    }
    [SerializeField] public float armor
    {
        get
        {
            return inventory.Armor();
        }
    }

    public void SetDictionaryShelters(string name, bool value)
    {
        // Unknown names are ignored. When the list is too short the flag is appended, which lands
        // on the name's index only if the list already holds exactly that many entries.
        int index = GetIndex(name);
        if (index == -1)
            return;
        if (sheltersOpened.Count > index)
            sheltersOpened[index] = value;
        else sheltersOpened.Add(value);

    }

    int GetIndex(string name)
    {
        switch (name)
        {
            case "shelter236":
                return 0;
            case "shelter334":
                return 1;
            case "shelter489":
                return 2;
            default:
                return -1;
        }
    }

    public bool GetDictionaryShelters(string name)
    {
        int index = GetIndex(name);
        if (index >= 0 && sheltersOpened.Count > index)
        {
            return sheltersOpened[index];
        }
        return false;
    }

    #region Ability
    /// <summary>
    /// The order of this list sets the layout of the saved ability array: SetAbilities and
    /// PlayerStatic match levels to abilities by position, so reordering it moves saved levels onto
    /// other abilities.
    /// </summary>
    public List<CustomAbility> GetAbilities()
    {
        return new List<CustomAbility>()
        {
            healthUpAbility,
            armorUpAbility,
            armorBrokerUpAbility,
            speedUpAbility,
            rollingUpAbility,
            enduranceUpAbility,
            probilityDropUpAbility,
            jewAbility,
            weightUpAbility,
            weaponDawnAbility,
            damageRandeUpAbility,
            damageMeleeeUpAbility
        };
    }

    /// <summary>
    /// Applies levels by position and refreshes each ability. The list holds twelve abilities, so
    /// levels may have at most twelve entries; a shorter array leaves the later abilities
    /// unchanged.
    /// </summary>
    public void SetAbilities(int[] levels)
    {
        List<CustomAbility> abilities = GetAbilities();
        for (int i = 0; i < levels.Length; i++)
        {
            abilities[i].curent = levels[i];
            abilities[i].Update();
        }
    }
    #endregion
    public int GetScoreNextLevel()
    {
        int level = this.level.Value;
        // Worked values: level 1 needs 200, level 2 needs 200 + 10 + 20 = 230, and level 3 needs
        // 200 + 20 + 60 = 280.
        return (int)(s1 + (level - 1) * d + (level) * (level - 1) * 10);
    }
    /// <summary>
    /// Points are doubled while a boost is active, and both the per-level score and the run total
    /// countScore grow. One call levels up at most once, so surplus past the new threshold waits
    /// for the next call.
    /// </summary>
    public void PlusScore(int points)
    {
        if (GetBoost())
        {
            points *= 2;
        }
        score += points;
        countScore += points;
        if (scoreNextLevel <= score.Value)
        {
            LevelUp();
        }
    }

    /// <summary>
    /// Resets vitals and progression for a new character; run counters, abilities, inventory and
    /// scoreNextLevel are left as they are.
    /// </summary>
    public void NewGame()
    {
        health = 100;
        maxHealth = new SafeFloat(100);
        food = new SafeFloat(100);
        water = new SafeFloat(100);
        coins = new SafeInt(0);
        level = new SafeInt(1);
        score = new SafeInt(0);
        ability = new SafeInt(0);
    }

    /// <summary>
    /// The boost is active only while the parsed boostTime is later than TimeManager.DataNet. Parse
    /// and ToString both follow the current culture.
    /// </summary>
    public bool GetBoost()
    {
        if (boostTime != string.Empty)
        {
            DateTime dt = GetBoostTime();
            if (dt > TimeManager.DataNet)
            {
                return true;
            }
            else return false;
        }
        else return false;
    }

    public DateTime GetBoostTime()
    {
        return DateTime.Parse(boostTime);
    }

    public void SetBoostTime(DateTime date)
    {
        boostTime = date.ToString();
    }


    /// <summary>
    /// Carries the surplus over: with score 250 at threshold 200, level 1 becomes 2, score becomes
    /// 50 and the threshold becomes 230. Each level also raises the ability counter by one before
    /// the level is posted to the leaderboard and the HUD is told.
    /// </summary>
    void LevelUp()
    {
        score -= scoreNextLevel;
        level++;
        ability++;
        scoreNextLevel = GetScoreNextLevel();
        TORVOROSocialPlatforms.AddScoreToLeaderboard("LEADERBOARD_ID_PLACEHOLDER", level.Value);
        Core.hud.LevelUp();
    }

    /// <summary>
    /// Coroutine that keeps the player's unbreakable flag on for time seconds of scaled time and
    /// then clears it; run it with StartCoroutine.
    /// </summary>
    public IEnumerator Unbreakable(float time)
    {
        Core.player.unbreakable = true;
        yield return new WaitForSeconds(time);
        Core.player.unbreakable = false;
    }

    /// <summary>
    /// Set in Awake from sibling components; damage and armor read through inventory, so they work
    /// only after Awake.
    /// </summary>
    public PlayerInventory inventory { get; private set; }
    public SevedObjectInventory mail { get; private set; }

    public void AddReading(FastItem fitem)
    {
        ItemObject item = fitem.GetItem();
        // Health is capped at maxHealth and food and water at 100 before the new health is pushed
        // to the active player.
        health = Mathf.Min(maxHealth.Value, health + item.addHealth);
        food = new SafeFloat(Mathf.Min(100, food.Value + item.addFood));
        water = new SafeFloat(Mathf.Min(100, water.Value + item.addWater));
        Core.player.health = health;
    }



    public void Awake()
    {
        inventory = GetComponent<PlayerInventory>();
        mail = GetComponent<SevedObjectInventory>();
    }

    public void Start()
    {
        isGod = false;
    }

    public void Update()
    {
        UpdateState();
    }
    /// <summary>
    /// timeAlive grows every frame, even with no player or a dead one. God mode refills the stats
    /// and skips the drain. Otherwise, with a factor of 0.1, a full 100 lasts 1000 seconds. The
    /// zero check runs before clamping, so a stat that has just gone negative already costs health
    /// this frame.
    /// </summary>
    public void UpdateState()
    {
        timeAlive += Time.deltaTime;
        if (isGod)
        {
            food = new SafeFloat(100f);
            water = new SafeFloat(100f);
            health = maxHealth.Value;
        }
        if (Core.player)
            if (!Core.player.die && Core.player.PlayerStates != Player.States.Dead && !isGod)
            {
                food -= food_factor * Time.deltaTime;
                water -= water_factor * Time.deltaTime;
                if (water <= 0f)
                {
                    Core.player.MinusHealth(water_factor * Time.deltaTime);
                }
                if (food <= 0f)
                {
                    Core.player.MinusHealth(food_factor * Time.deltaTime);
                }
                food = new SafeFloat(Mathf.Clamp(food.Value, 0f, 100f));
                water = new SafeFloat(Mathf.Clamp(water.Value, 0f, 100f));
                health = Mathf.Clamp(health, 0f, maxHealth.Value);
            }
    }

    /// <summary>
    /// value is added as a signed delta, and the result is clamped to 0..maxHealth; SetFood and
    /// SetWater do the same within 0..100.
    /// </summary>
    public void SetHealth(int value)
    {
        health += value;
        health = Mathf.Clamp(health, 0, maxHealth.Value);
    }
    public void SetFood(float value)
    {
        food += value;
        food = new SafeFloat(Mathf.Clamp(food.Value, 0, 100));
    }
    public void SetWater(float value)
    {
        water += value;
        water = new SafeFloat(Mathf.Clamp(water.Value, 0, 100));
    }

    /// <summary>
    /// Starts a new run: refills vitals on Core.pis, clears run counters and inventory, and then
    /// asks Core.social to save. Level, score, coins and abilities are kept.
    /// </summary>
    public void Reset()
    {
        Core.pis.health = maxHealth.Value;
        Core.pis.food = new SafeFloat(100);
        Core.pis.water = new SafeFloat(100);
        countKills = 0;
        timeAlive = 0;
        countItems = 0;
        countScore = 0;
        inventory.Reset();
        // A new array sized by equipmentLength replaces the one left after inventory.Reset.
        Core.pis.inventory.equipment = new FastItem[inventory.equipmentLength];

        // Every slot starts empty.
        for (var i = 0; i < inventory.equipmentLength; i++)
            Core.pis.inventory.equipment[i] = FastItem.none;

        Core.social.SaveData();
    }

    public static void LoadLocal()
    {
        LoadFile();
    }

    /// <summary>
    /// SevedObjectInventory.SaveObjects runs before gameState.Update takes the player snapshot and
    /// timestamp, and only after both is the state written.
    /// </summary>
    public static void SaveLocal()
    {
        if (gameState == null) return;
        SevedObjectInventory.SaveObjects();

        JsonCore.JsonController controller = new JsonCore.JsonController(key, password);
        gameState.Update();
        controller.Save(gameState);
    }

    public static JsonCore.JsonController GetJsonController()
    {
        return new JsonCore.JsonController(key, password);
    }

    /// <summary>
    /// Expects controller.Load to return a state, because it is applied to Core.pis at once; mail's
    /// WaitStart is called only after that.
    /// </summary>
    public static void LoadFile()
    {
        JsonCore.JsonController controller = new JsonCore.JsonController(key, password);
        gameState = controller.Load();
        gameState.Load();
        Core.pis.mail.WaitStart();
    }
}

/// <summary>
/// Serializable save root holding a timestamp, the player snapshot and item lists for objects keyed
/// by id.
/// </summary>
[System.Serializable]
public class GameState
{
    public string date;
    public PlayerStatic playerStatic;
    public List<ObjectsStatic> objectsStatics = new List<ObjectsStatic>();

    /// <summary>
    /// newgame builds a default PlayerStatic; otherwise Core.pis is snapshotted. The date here
    /// comes from TimeManager.DataNet, while UpdateTime uses local time.
    /// </summary>
    public GameState(bool newgame = false)
    {
        date = TimeManager.DataNet.ToString();
        if (!newgame)
            playerStatic = new PlayerStatic(Core.pis);
        else
            playerStatic = new PlayerStatic();
        objectsStatics = new List<ObjectsStatic>();
    }
    public void Load()
    {
        playerStatic.Load(Core.pis);
    }
    public void UpdateTime()
    {
        date = TimeManager.GetLocalTime().ToString();
    }
    /// <summary>
    /// Keeps ids unique by removing an entry with the same id before appending the new one. The
    /// break right after Remove stops the foreach from going on over the changed list.
    /// </summary>
    public void AddObjectStatic(ObjectsStatic objS)
    {
        foreach (var obj in objectsStatics)
        {
            if (objS.id == obj.id)
            {
                objectsStatics.Remove(obj);
                break;
            }
        }
        objectsStatics.Add(objS);
    }

    /// <summary>
    /// Copies the matching entry's time and items into the object; nothing changes when no entry
    /// has its id.
    /// </summary>
    public void getSevedObjectInventory(SevedObjectInventory objectInventory)
    {
        foreach (var obj in objectsStatics)
        {
            if (obj.id == objectInventory.idObject)
            {
                obj.Load(objectInventory);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the stored list itself and sets timelast from its saved text. With no match it
    /// returns a new empty list and leaves timelast as it was.
    /// </summary>
    public List<FastItem> getItemsObject(string id, ref DateTime timelast)
    {
        List<FastItem> items = new List<FastItem>();
        foreach (var obj in objectsStatics)
        {
            if (obj.id == id)
            {
                items = obj.items;
                timelast = DateTime.Parse(obj.timeLast);
                break;
            }
        }
        return items;
    }


    public void Update()
    {
        UpdateTime();
        playerStatic = new PlayerStatic(Core.pis);
    }
    /// <summary>
    /// True only when original is strictly later than unmerged, so equal times give false. Both
    /// strings must parse under the current culture.
    /// </summary>
    public static bool CompareData(string original, string unmerged)
    {
        DateTime timeOriginal = System.DateTime.Parse(original);
        DateTime timeUnmerged = System.DateTime.Parse(unmerged);
        if (timeOriginal > timeUnmerged)
        {
            return true;
        }
        return false;
    }
}
/// <summary>
/// Plain serializable snapshot of the player, with SafeFloat and SafeInt stats stored as their raw
/// Value.
/// </summary>
[System.Serializable]
public class PlayerStatic
{
    public string nickName = string.Empty;
    public int coins;
    public int defibrillator;
    public bool tutorialCompleted;
    public bool[] sheltersOpened;
    public float health = 100f;
    public float food = 100f;
    public float water = 100f;
    public int countKills;
    public float timeAlive;
    public int countItems;
    public int countScore;
    public int level;
    public int score;
    public int ability;
    public string boostTime;
    public int[] abilities;
    public FastItem[] equipItem;
    public List<FastItem> items = new List<FastItem>();
    public string scene;
    /// <summary>
    /// Defaults for a new save: nickname Player0 to Player998, full vitals and level 1. A boostTime
    /// of DateTime.MinValue makes GetBoost report no boost. Equipment is read from Core.pis, so it
    /// and its inventory must exist.
    /// </summary>
    public PlayerStatic()
    {
        nickName = "Player" + UnityEngine.Random.Range(0, 999);
        health = 100f;
        food = 100f;
        water = 100f;
        coins = 0;
        defibrillator = 0;
        tutorialCompleted = false;
        countKills = 0;
        timeAlive = 0;
        countItems = 0;
        countScore = 0;
        sheltersOpened = new bool[0];
        level = 1;
        score = 0;
        ability = 0;
        boostTime = DateTime.MinValue.ToString();
        abilities = new int[0];
        equipItem = Core.pis.inventory.equipment;
        items = new List<FastItem>();
        scene = "Store";
    }
    /// <summary>
    /// equipItem holds the inventory's own array while items are cloned one by one. scene falls
    /// back to Store when the game manager's scene name is empty.
    /// </summary>
    public PlayerStatic(PlayerInformationStatic player)
    {
        nickName = player.nickName;
        health = player.health;
        food = player.food.Value;
        water = player.water.Value;
        equipItem = player.inventory.equipment;
        coins = player.coins.Value;
        defibrillator = player.defibrillator;
        tutorialCompleted = player.tutorialCompleted;
        countKills = player.countKills;
        timeAlive = player.timeAlive;
        countItems = player.countItems;
        countScore = player.countScore;
        sheltersOpened = player.sheltersOpened.ToArray();
        level = player.level.Value;
        score = player.score.Value;
        ability = player.ability.Value;
        boostTime = player.boostTime;

        // Filled in GetAbilities order, which SetAbilities expects on load.
        var ab = player.GetAbilities();
        abilities = new int[ab.Count];
        for (int i = 0; i < abilities.Length; i++)
        {
            abilities[i] = ab[i].curent;
        }
        items.Clear();
        if (Core.gameManager.Scene == string.Empty)
        {
            scene = "Store";
        }
        else
        {
            scene = Core.gameManager.Scene;
        }

        foreach (FastItem fitem in player.inventory.items)
        {
            items.Add(fitem.Clone());
        }
    }
    /// <summary>
    /// Writes the snapshot into player, handing over the equipment array and item list as the same
    /// objects, and then recomputes scoreNextLevel and reapplies ability levels. An empty nickname
    /// gets a random one. An unfinished tutorial goes to Store; otherwise the saved scene loads
    /// unless GameManager.sceneObject is set.
    /// </summary>
    public void Load(PlayerInformationStatic player)
    {
        player.nickName = nickName;
        player.health = health;
        player.food = new SafeFloat(food);
        player.water = new SafeFloat(water);
        player.inventory.equipment = equipItem;
        player.inventory.items = items;
        player.coins = new SafeInt(coins);
        player.defibrillator = defibrillator;
        player.tutorialCompleted = tutorialCompleted;
        // The saved shelter flags replace those held, so they keep the indices the lookup uses.
        player.sheltersOpened.Clear();
        foreach (var o in sheltersOpened)
        {
            player.sheltersOpened.Add(o);
        }

        player.countKills = countKills;
        player.timeAlive = timeAlive;
        player.countItems = countItems;
        player.countScore = countScore;
        player.level = new SafeInt(level);
        player.score = new SafeInt(score);
        player.ability = new SafeInt(ability);
        player.boostTime = boostTime;
        player.scoreNextLevel = player.GetScoreNextLevel();

        player.SetAbilities(abilities);
        if (player.nickName == string.Empty)
        {
            player.nickName = "Player" + UnityEngine.Random.Range(0, 999);
        }
        if (player.tutorialCompleted == false)
        {
            Core.gameManager.GoToScene("Store");
            return;
        }
        if (!GameManager.sceneObject)
            Core.gameManager.GoToScene(scene);
    }
}

/// <summary>
/// Saved contents of one object inventory: its id, last-time text and item list. The list is shared
/// with the object both when an entry is built and when it is loaded.
/// </summary>
[System.Serializable]
public class ObjectsStatic
{
    public string id;
    public string timeLast;
    public List<FastItem> items = new List<FastItem>();

    public ObjectsStatic(SevedObjectInventory sevedObject)
    {
        id = sevedObject.idObject;
        // Date and time of day, so timeLast parses back with its time of day.
        timeLast = sevedObject.timeLast.ToString();
        items = sevedObject.items;
    }

    public void Load(SevedObjectInventory sevedObject)
    {
        // Parses the text that the constructor produced with ToString, so the culture must match.
        sevedObject.timeLast = DateTime.Parse(timeLast);
        sevedObject.items = items;
    }
}
