// The one shared builder for the player prefab and the HUD canvas of the game scenes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

public static class Hud
{
    public static GameObject player, slot, healthBar;

    // The player prefab, registered as Resources "Player" for PhotonNetwork.Instantiate.
    public static void RegisterPlayer()
    {
        // RegisterPlayer must run before Canvas, because Grid copies the slot prefab and Canvas
        // copies the healthBar prefab from the fields that this method fills; if it ran later,
        // both copies would be null.
        var p = Prefab("Player");
        p.tag = "Player";
        p.layer = 8;
        Body(p);
        Capsule(p);
        p.Add<AudioSource>();
        p.Add<PhotonView>();
        p.Add<Outline>().enabled = false;
        // Each Clip gets a name, a length and a string of name@time entries whose times lie inside
        // that length. For example, Shoot is 0.6 long with entries at 0.15, 0.2 and 0.45, so Shoot
        // falls between StartAnimationAttack and EndAnimationAttack.
        Anim(p, Clip("Roll", 0.45f, "StopRolling@0.4"), Clip("Grab", 0.5f, "StopGrab@0.4"), Clip("WakeUp", 1f, "AnimWakeUp@0.9"),
            Clip("Dead", 1f), Clip("Shoot", 0.6f, "StartAnimationAttack@0.15 Shoot@0.2 EndAnimationAttack@0.45"), Clip("Direction", 0.5f, "Step@0.25"));
        var wm = p.Add<WeaponManager>();
        wm.point = Obj("WeaponPoint", p.transform, new Vector3(0.4f, 1, 0.6f)).transform;
        // The weapon point sits 0.4 to the right, 1 up and 0.6 forward of the root, and aimpivot
        // reuses that same transform instead of getting a second one.
        wm.aimpivot = wm.point;
        wm.blood = Particle("Blood");
        wm.other = Particle("Hit");
        // ~0 sets every bit, so the damage mask takes in all layers.
        wm.damageMask = ~0;
        // The two fists mirror each other at x -0.4 and +0.4. Hand returns the MeleeWeapon
        // component, so the array holds Weapon parts, not GameObjects.
        wm.hand = new Weapon[] { Hand(p, "HandL", -0.4f), Hand(p, "HandR", 0.4f) };
        var pl = p.Add<Player>();
        // The camera is a child placed 20 above the root, so it moves with the player. Its
        // MainCamera tag lets Camera.main, which Program.Show prints, find it.
        var cam = Obj("Camera", p.transform, new Vector3(0, 20, 0));
        cam.tag = "MainCamera";
        pl.mainCamera = cam.Add<Camera>();
        pl.pivotCam = cam.transform;
        var inv = Obj("InventoryCamera", p.transform, new Vector3(0, 2, 3));
        pl.cameraInv = inv.Add<Camera>();
        // The inventory camera starts inactive, so at start only the main camera is on.
        inv.SetActive(false);
        // Sixteen hidden, empty children named Clothes0 to Clothes15 are made here; the array
        // length is the only place that count is set.
        pl.clothesAll = new GameObject[16];
        for (int i = 0; i < pl.clothesAll.Length; i++)
        {
            pl.clothesAll[i] = Obj("Clothes" + i, p.transform);
            pl.clothesAll[i].SetActive(false);
        }
        pl.step = Sound("step");
        // FindEnemy carries a sphere of radius 10 on layer 2, the same layer as the fists and item
        // prefabs.
        var find = Obj("FindEnemy", p.transform);
        find.layer = 2;
        Sphere(find, 10);
        find.Add<FindEnemy>();
        player = p;
        // The Resources entry is what the "Player" path lookup returns, while the player field
        // keeps a direct reference to the same object.
        Resources.Register("Player", p);

        // The slot prefab has a blank background, a button, and an EquipItem whose icon and text
        // are child objects; Grid and the daily PackItems make their item objects from it.
        slot = UiPrefab("Slot");
        slot.Add<Image>().sprite = Blank;
        slot.Add<Button>();
        var e = slot.Add<EquipItem>();
        e.icon = Img(slot.transform, "Icon");
        e.text = Label(slot.transform, "Text");

        healthBar = UiPrefab("HealthBar");
        // Bar builds the layout on the prefab; Canvas later builds the boss bar with the same
        // method, but inside the scene.
        Bar(healthBar);
    }

    // A fist: a melee weapon without an item whose trigger in front of the player opens while an attack plays.
    static Weapon Hand(GameObject p, string name, float x)
    {
        // The fist sits at the given x, 1 up and 0.6 forward, the same height and depth as
        // WeaponPoint.
        var h = Obj(name, p.transform, new Vector3(x, 1, 0.6f));
        h.layer = 2;
        h.Add<ContainerItem>();
        h.Add<Outline>().enabled = false;
        Body(h, true);
        // The box is 1.6 deep and centred 0.4 forward, so it reaches from 0.4 behind to 1.2 ahead
        // of the fist; it starts disabled.
        Box(h, new Vector3(0.6f, 1, 1.6f), true, new Vector3(0, 0, 0.4f)).enabled = false;
        h.Add<AudioSource>();
        var w = h.Add<MeleeWeapon>();
        // Damage is the range 5 to 10, type is pinned to 0 to 0, and statusMinus is 0; the sound
        // is looked up by the name "punch".
        w.setting = new WeaponSetting { damage = new Count(5, 10), type = new Count(0, 0), statusMinus = 0, shotAudio = Sound("punch") };
        return w;
    }

    /// <summary>
    /// Adds a HealthBar with name and damage labels and a bar image, passing the same true flag as
    /// the other fill bars (Level, WeightBar, Using).
    /// </summary>
    static HealthBar Bar(GameObject go)
    {
        var b = go.Add<HealthBar>();
        b.nameText = Label(go.transform, "Name");
        b.damageText = Label(go.transform, "Damage");
        b.bar = Img(go.transform, "Bar", true);
        return b;
    }

    /// <summary>
    /// Every menu panel goes through here: it is inactive unless active is passed, and it gets a
    /// Title label only when a title is given. In Canvas only the HUD panel is made active.
    /// </summary>
    static Transform Panel(Transform parent, string name, string title = null, bool active = false)
    {
        var t = Ui(name, parent, active).transform;
        if (title != null)
            Label(t, "Title", title);
        return t;
    }

    /// <summary>
    /// Builds a ButtonArea with its axis name and press mode, then returns the component T from the
    /// same object. If Area added no T, the result is null.
    /// </summary>
    static T Pad<T>(Transform parent, string name, string axis, ButtonArea.TypeButton type) where T : Component
    {
        var a = Area<ButtonArea>(parent, name);
        a.axis = axis;
        a.typeButton = type;
        return a.GetComponent<T>();
    }

    /// <summary>
    /// The stick is placed 200 up at the given x: 200 for Move and 1080 for Attack. Its Knob image
    /// is nested inside the Pad image, and the PointerUp listener calls Up when the touch is
    /// released.
    /// </summary>
    static JoystickArea Stick(Transform parent, string name, string axis, float x)
    {
        var j = Area<JoystickArea>(parent, name);
        j.transform.localPosition = new Vector3(x, 200, 0);
        j.axis = axis;
        j.Pad = Img(j.transform, "Pad").transform;
        j.JoystickClick = Img(j.Pad, "Knob").transform;
        On(j.GetComponent<EventTrigger>(), EventTriggerType.PointerUp, d => j.Up());
        return j;
    }

    /// <summary>
    /// The grid fills its own transform with copies of the shared slot prefab, so slot must already
    /// be set when this runs.
    /// </summary>
    static GridSlotsSystem Grid(Transform parent, string name)
    {
        var g = Ui(name, parent).Add<GridSlotsSystem>();
        g.slotPref = slot;
        g.container = g.transform;
        return g;
    }

    // The HUD canvas (and its EventSystem) of a game scene.
    public static GameUI Canvas()
    {
        // The EventSystem is a separate root; Program's touch and click commands build their
        // PointerEventData from EventSystem.current.
        Obj("EventSystem").Add<EventSystem>();
        // A null parent makes the canvas a root object, and Program.Show lists only active roots
        // that carry a RectTransform.
        var c = Ui("Canvas", null);
        c.Add<Canvas>();
        var ui = c.Add<GameUI>();
        var t = c.transform;
        ui.red = Color.red;
        ui.green = Color.green;

        var hud = Panel(t, "HUD", null, true);
        ui.HUD = hud.gameObject;
        Stick(hud, "Joystick", "Move", 200);
        // The attack stick mirrors the move stick on the right side but starts hidden, which
        // leaves the Attack pad as the shown attack control.
        ui.attackJoystick = Stick(hud, "AttackJoystick", "Attack", 1080).gameObject;
        ui.attackJoystick.SetActive(false);
        // The press modes differ by pad: Attack uses press, Roll uses pressDown, and Use,
        // Inventory and Setting use onClick. The Setting pad feeds the "Cancel" axis.
        ui.attackButton = Pad<Image>(hud, "Attack", "Attack", ButtonArea.TypeButton.press).gameObject;
        // statusRolling is an image laid over the Roll pad.
        ui.statusRolling = Img(Pad<Image>(hud, "Roll", "Rolling", ButtonArea.TypeButton.pressDown).transform, "Status", true);
        ui.take = Pad<Image>(hud, "Use", "Use", ButtonArea.TypeButton.onClick);
        Pad<Image>(hud, "Inventory", "Inventory", ButtonArea.TypeButton.onClick);
        Pad<Image>(hud, "Setting", "Cancel", ButtonArea.TypeButton.onClick);
        // Both exit buttons start hidden; Btn wires the given GameUI method as the button's click.
        ui.ExitBunkerBtn = Btn(hud, "ExitBunker", ui.ExitBunker).gameObject;
        ui.ExitBunkerBtn.SetActive(false);
        ui.exitOnlineBtn = Btn(hud, "ExitOnline", ui.ShowExitOnline).gameObject;
        ui.exitOnlineBtn.SetActive(false);
        ui.fpsText = Label(hud, "FPS");
        var info = Ui("Information", hud).Add<InformationBar>();
        info.food = Label(info.transform, "Food");
        info.water = Label(info.transform, "Water");
        var level = Ui("Level", hud).Add<LevelBar>();
        level.text = Label(level.transform, "Text");
        level.slider = Img(level.transform, "Bar", true);
        // bars is both a local and GameUI.otherHealthBar. barPref is the shared prefab from
        // RegisterPlayer, while bossBar is a hidden in-scene instance of the same layout.
        var bars = ui.otherHealthBar = Ui("Bars", hud).Add<OtherHealthBar>();
        bars.barPref = healthBar;
        bars.needObjectPref = UiPrefab("NeedHealth");
        bars.needObjectPref.Add<Image>().sprite = Blank;
        bars.bossBar = Bar(Ui("BossBar", bars.transform));
        bars.bossBar.gameObject.SetActive(false);
        ui.quickSlot = Ui("QuickSlot", hud).Add<QuickSlot>();
        ui.LevelUpMenu = Panel(hud, "LevelUp", "Level up").gameObject;
        ui.prefabPointHUD = UiPrefab("Point");
        ui.prefabPointHUD.Add<Text>();

        ui.redImage = Img(t, "Red");
        // The red overlay starts with alpha 0, so it shows nothing until its alpha is raised;
        // ShowUi also skips colours whose alpha is 0.
        ui.redImage.color = new Color(1, 0, 0, 0);
        var box = Ui("Messages", t).Add<MessageBox>();
        box.container = box.transform;
        // The message prefab carries a Message component with its Image on the root and a Text
        // child; MessageBox puts its copies into its own transform.
        box.messagePref = UiPrefab("Message");
        var msg = box.messagePref.Add<Message>();
        msg.image = box.messagePref.Add<Image>();
        msg.text = Label(box.messagePref.transform, "Text");
        // The Using bar and the NameLevel text start hidden. NameLevel also gets a one-second
        // Close clip.
        ui.usingHUD = Ui("Using", t, false).Add<UsingHUD>();
        ui.usingHUD.bar = Img(ui.usingHUD.transform, "Bar", true);
        var nameLevel = Ui("NameLevel", t, false);
        nameLevel.Add<NameLevel>().nameLevel = Label(nameLevel.transform, "Text");
        Anim(nameLevel, Clip("Close", 1f));
        ui.NameLevel = nameLevel;

        ui.inventory = Menu(t, ui);
        ui.setting = Panel(t, "Setting", "Settings").gameObject;
        var s = ui.setting.transform;
        Btn(s, "Close", ui.CloseSetting);
        Btn(s, "Leaderboard", ui.ShowLeaderboardUI);
        Btn(s, "Achievements", ui.ShowAchievmentsUI);
        Btn(s, "Tutorial", ui.GoTutorial);
        // The Site button is made without a click handler, then gets ClickURL as its only
        // listener. Both platform URLs are set to the same address.
        var url = Btn(s, "Site", null).gameObject.Add<URLButton>();
        url.urlAndroid = url.urlIOS = "https://example.org/";
        url.GetComponent<Button>().onClick.AddListener(url.ClickURL);

        ui.DeadMenu = Panel(t, "Dead", "You died").gameObject;
        Btn(ui.DeadMenu.transform, "Continue", ui.ContinueGame);
        var rev = Panel(t, "Revival", "Revive?").gameObject.Add<DefibrillatorMenu>();
        ui.Revival = rev;
        // rev.use is the Text inside the Use button, not a separate label.
        rev.use = Label(Btn(rev.transform, "Use", rev.Use).transform, "Text");
        rev.BtnADS = Btn(rev.transform, "ADS", null).gameObject;
        // The ADS button's click starts ClickRevardVideo. UseADS is reached only through the
        // onGifts event created here, not through the button itself.
        var ad = rev.BtnADS.Add<RevardedVideo>();
        ad.onGifts = new UnityEngine.Events.UnityEvent();
        ad.onGifts.AddListener(rev.UseADS);
        rev.BtnADS.GetComponent<Button>().onClick.AddListener(ad.ClickRevardVideo);
        Btn(rev.transform, "Die", rev.Die);
        ui.TutorialDead = Panel(t, "TutorialDead", "You died").gameObject;
        Btn(ui.TutorialDead.transform, "Again", ui.RestartGame);
        Btn(ui.TutorialDead.transform, "End", ui.EndGame);
        ui.Online = Panel(t, "Online", "Online").gameObject;
        Btn(ui.Online.transform, "Close", ui.CloseOnline);
        ui.Oops = Panel(t, "Oops", "Connection lost").gameObject;
        Btn(ui.Oops.transform, "Restart", ui.RestartGame);
        ui.waitingPlayer = Panel(t, "WaitingPlayers", "Waiting for players").gameObject;
        Btn(ui.waitingPlayer.transform, "Go", ui.CloseWaitingPlayers);
        ui.OnlineSettingMenu = Panel(t, "OnlineSetting", "Online").gameObject;
        ui.ExitOnlineMenu = Panel(t, "ExitOnline", "Leave the online game?").gameObject;
        Btn(ui.ExitOnlineMenu.transform, "Yes", ui.ExitOnlineClick);
        Btn(ui.ExitOnlineMenu.transform, "No", ui.CloseExitOnline);
        ui.nextFloorMenu = Panel(t, "NextFloor", "Go down?").gameObject.Add<NextFloorMenu>();
        Btn(ui.nextFloorMenu.transform, "Move", ui.nextFloorMenu.Move);
        Btn(ui.nextFloorMenu.transform, "Exit", ui.nextFloorMenu.Exit);

        ui.tutorialHUD = Ui("TutorialHUD", t).Add<TutorialHUD>();
        ui.tutorialHUD.InputName = Panel(ui.tutorialHUD.transform, "InputName", "Your name").gameObject;
        ui.tutorialHUD.nickName = Field(ui.tutorialHUD.InputName.transform, "Name");
        Btn(ui.tutorialHUD.InputName.transform, "Save", ui.tutorialHUD.SaveName);

        var gifts = Panel(t, "Gifts", "Gifts");
        // The gifts pack shows its items through a Grid; the daily pack below uses the slot prefab
        // and a plain Items container instead.
        ui.GetGiftsMenu = gifts.gameObject.Add<PackItems>();
        ui.GetGiftsMenu.gameObj = true;
        ui.GetGiftsMenu.grid = Grid(gifts, "Items");
        Btn(gifts, "Take", ui.GetGiftsMenu.AddPack);
        var daily = Panel(t, "DailyGift", "Daily gift");
        ui.dailyGiftMenu = daily.gameObject.Add<DailyGiftMenu>();
        var pack = daily.gameObject.Add<PackItems>();
        pack.Case = pack.gameObj = true;
        pack.caseItemPref = slot;
        pack.containerItems = Ui("Items", daily).transform;
        // The daily contents are three fixed FastItem entries, and Take hands them out through
        // AddPack.
        pack.fastItems = new List<FastItem> { new FastItem(61, 5, 50, 100), new FastItem(8, 2), new FastItem(0, 2) };
        Btn(daily, "Take", pack.AddPack);
        ui.rateUsMenu = Panel(t, "RateUs", "Rate the game?").gameObject.Add<RateUsMenu>();
        ui.rateUsMenu.urlAndroid = ui.rateUsMenu.urlIOS = "https://example.org/rate";
        Btn(ui.rateUsMenu.transform, "Sure", ui.rateUsMenu.ClickSure);
        Btn(ui.rateUsMenu.transform, "NotNow", ui.rateUsMenu.ClickNotRightNow);
        Btn(ui.rateUsMenu.transform, "Never", ui.rateUsMenu.ClickDontAskAgain);
        return ui;
    }

    // The game menu (MenuGame): tabs 0 equipment, 1 backpack, 2 abilities, 3 bunker map, 4 shop with the mail.
    static GameObject Menu(Transform parent, GameUI ui)
    {
        var m = Panel(parent, "Inventory");
        var menu = m.gameObject.Add<MenuGame>();
        // names, nameMenu and the five-slot arrays are paired by index, so "Backpack" goes with
        // "Menu.Inventory". A new tab needs an entry in each of them and new array sizes.
        var names = new[] { "Equipment", "Backpack", "Abilities", "Map", "Shop" };
        var head = Ui("Tabs", m).transform;
        menu.buttonHead = new Toggle[5];
        menu.menu = new GameObject[5];
        menu.spriteMenu = new Sprite[5];
        menu.nameMenu = new[] { "Menu.Equipment", "Menu.Inventory", "Menu.Abilities", "Menu.Map", "Menu.Shop" };
        for (int i = 0; i < 5; i++)
        {
            // Every tab's toggle calls Tap with no index; the toggle argument is ignored, so no
            // copy of i is needed here.
            menu.buttonHead[i] = Tab(head, names[i], b => menu.Tap());
            menu.menu[i] = Ui(names[i], m, false);
            menu.spriteMenu[i] = Blank;
        }
        menu.press = Color.gray;
        menu.imageMenu = Img(m, "Icon");
        // The title field starts read-only, so Program's type command refuses it until readOnly is
        // cleared. Ending an edit calls SaveNickName.
        menu.textMenu = Field(m, "Title", s => menu.SaveNickName());
        menu.textMenu.readOnly = true;
        menu.coins = Label(m, "Coins");
        menu.defibrillators = Label(m, "Defibrillators");
        Btn(m, "Close", ui.CloseInventory);
        // Badges sit on tab 2 (Abilities) and tab 4 (Shop).
        menu.infoCountAbilities = Badge(menu.buttonHead[2].transform);
        menu.infoCountShop = Badge(menu.buttonHead[4].transform);
        menu.dialogeMessage = Panel(m, "Message").gameObject.Add<DialogeMessage>();
        menu.dialogeMessage.text = Label(menu.dialogeMessage.transform, "Text");
        Btn(menu.dialogeMessage.transform, "Ok", menu.DisactiveDialogeMessage);

        menu.menu[0].Add<EquipmentMenu>();
        Btn(menu.menu[0].transform, "EditName", menu.ChangeNickName);
        Backpack(menu.menu[1].transform);
        Abilities(menu.menu[2].transform);
        var map = menu.menu[3].Add<MapMenu>();
        map.textType = Label(map.transform, "Text");
        map.BunkerMap = Ui("BunkerMap", map.transform);
        // The map is 400 by 400. Tiles and the player mark share one container, and spriteImage,
        // playerPref and lootPref are all the same Mark prefab.
        map.BunkerMap.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 400);
        map.containerTile = map.containerPlayer = Ui("Tiles", map.BunkerMap.transform).transform;
        map.tile = UiPrefab("Tile");
        map.tile.Add<Image>().sprite = Blank;
        map.spriteImage = map.playerPref = map.lootPref = UiPrefab("Mark");
        map.spriteImage.Add<Image>().sprite = Blank;
        map.offsetTile = 4;
        var shop = menu.menu[4].Add<ShopMenu>();
        // The shop has a single type, index 0 for mail; types and typesGO line up by that index.
        shop.types = new[] { Tab(shop.transform, "MailTab", b => shop.clickType(0)) };
        var mail = Ui("Mail", shop.transform).Add<MailMenu>();
        shop.typesGO = new[] { mail.gameObject };
        mail.container = mail.transform;
        mail.mailItemPref = UiPrefab("MailItem");
        var item = mail.mailItemPref.Add<MailItem>();
        item.spriteItem = Img(item.transform, "Icon");
        item.nameItem = Label(item.transform, "Name");
        item.countItem = Label(item.transform, "Count");
        Btn(item.transform, "Take", item.PickUp);
        return m.gameObject;
    }

    static InfoCount Badge(Transform parent)
    {
        // The badge starts hidden, and its count Text sits on the badge's own object.
        var b = Ui("Count", parent, false).Add<InfoCount>();
        b.count = b.gameObject.Add<Text>();
        return b;
    }

    static InfoItem Info(Transform parent, string name)
    {
        // The item detail panel starts hidden. Its rows are copies of the Row prefab, and the
        // descriptions list starts empty.
        var i = Panel(parent, name).gameObject.Add<InfoItem>();
        i.sprite = Img(i.transform, "Icon");
        i.nameItem = Label(i.transform, "Name");
        i.info = Label(i.transform, "Info");
        i.grid = Ui("Rows", i.transform).Add<GridInfoItem>();
        i.grid.descriptions = new List<DescriptionItem>();
        var row = UiPrefab("Row");
        var d = row.Add<DescriptionItem>();
        d.image = Img(row.transform, "Icon");
        d.text = Label(row.transform, "Text");
        i.grid.descriptionItemPref = row;
        i.weigthSprite = i.statusSprite = Blank;
        i.actions = Ui("Actions", i.transform);
        Btn(i.actions.transform, "Use", i.Use);
        Btn(i.actions.transform, "Drop", i.Drop);
        return i;
    }

    static void Backpack(Transform t)
    {
        var inv = t.gameObject.Add<InventoryMenu>();
        var names = new[] { "All", "Weapon", "Food", "Health", "Equipment" };
        var types = Ui("Types", t).transform;
        inv.types = new Toggle[5];
        for (int i = 0; i < 5; i++)
        {
            // Copying i into k gives each lambda its own index, 0 to 4. Without the copy, every
            // tab would share i and see 5 after the loop.
            int k = i;
            inv.types[i] = Tab(types, names[i], b => { inv.Tap(); inv.clickType(k); });
        }
        inv.typesText = Label(t, "Type");
        inv.slots = Grid(t, "Slots");
        inv.infoItem = Info(t, "Info");
        inv.weigthText = Label(t, "Weight");
        inv.weigthBar = Img(t, "WeightBar", true);
        inv.statusLife = Ui("Status", t);
        inv.healthText = Label(inv.statusLife.transform, "Health");
        inv.foodText = Label(inv.statusLife.transform, "Food");
        inv.waterText = Label(inv.statusLife.transform, "Water");
        // The other-inventory half starts hidden. It has its own slot grid and detail panel, plus
        // Take, TakeAll and Put buttons.
        var other = inv.otherInventory = Ui("Other", t, false);
        inv.nameOther = Label(other.transform, "Name");
        inv.otherSlots = Grid(other.transform, "Slots");
        inv.infoItemOther = Info(other.transform, "Info");
        Btn(other.transform, "Take", inv.OtherTake);
        Btn(other.transform, "TakeAll", inv.OtherTakeAll);
        Btn(other.transform, "Put", inv.OtherPut);
    }

    static void Abilities(Transform t)
    {
        var ab = t.gameObject.Add<AbilitiesMenu>();
        ab.type = Label(t, "Type");
        ab.countAbility = Label(t, "Points");
        ab.nameAbilities = new[] { "Abilities.Health", "Abilities.Speed", "Abilities.Survival", "Abilities.Weapon" };
        var names = new[] { "Max health", "Armor", "Armor wear", "Speed", "Rolling", "Endurance", "Loot", "Luck", "Carry weight", "Weapon wear", "Ranged damage", "Melee damage" };
        var tabs = Ui("Tabs", t).transform;
        ab.types = new Toggle[4];
        ab.typesGO = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            int k = i;
            // Substring(10) drops the ten characters "Abilities.", so "Abilities.Health" names the
            // tab and group "Health".
            ab.types[i] = Tab(tabs, ab.nameAbilities[i].Substring(10), b => { ab.Tap(); ab.clickType(k); });
            ab.typesGO[i] = Ui(ab.nameAbilities[i].Substring(10), t, false);
            for (int j = 0; j < 3; j++)
            {
                // Each group holds three abilities at index i*3+j. For example, group 1 (Speed)
                // with j 2 gives index 5, "Endurance"; the object name is the display name without
                // spaces, such as "MaxHealth".
                var a = Btn(ab.typesGO[i].transform, names[i * 3 + j].Replace(" ", ""), null).gameObject.Add<Ability>();
                a.index = i * 3 + j;
                a.nameAbility = names[i * 3 + j];
                a.menu = ab;
                // Listeners run in the order added, so Click runs before Tap.
                a.GetComponent<Button>().onClick.AddListener(a.Click);
                a.GetComponent<Button>().onClick.AddListener(ab.Tap);
            }
        }
        var info = ab.infoAbility = Panel(t, "Info").gameObject.Add<InfoAbility>();
        info.nameAbility = Label(info.transform, "Name");
        info.level = Label(info.transform, "Level");
        info.procent = Label(info.transform, "Percent");
        info.upgrade = Btn(info.transform, "Upgrade", info.Upgrade).gameObject;
    }
}
