// One test per job of the design, each run from the start on input lines.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Putting every test in one xUnit collection keeps them from running in parallel with each other,
/// which matters because they share static state such as Core, GameUI flags and PlayerPrefs.data.
/// </summary>
[Collection("engine")]
public class Jobs
{
    /// <summary>
    /// Read on every use, so after a scene load, a revival or a new run it gives whatever
    /// Core.player is at that moment, and it can be null between scenes, as J28 allows for.
    /// </summary>
    static Player P => Core.player;

    [Fact]
    public void J01_StartLoadsNewGameAndGoesOn()
    {
        G.Fresh();
        // After a fresh start the game must be in the Store scene at level 1 with 100 health and
        // the save key written to PlayerPrefs, and the only GameManager found must be the one Core
        // holds.
        Assert.Equal("Store", G.Scene);
        Assert.Equal(1, Core.pis.level.Value);
        Assert.Equal(100, Core.pis.health);
        Assert.NotNull(PlayerInformationStatic.gameState);
        Assert.True(PlayerPrefs.HasKey(PlayerInformationStatic.key));
        Assert.NotNull(ADSManager.instance);
        Assert.Same(Core.gameManager, G.One<GameManager>());
    }

    [Fact]
    public void J02_TouchAndKeyboardFeedJoystickManager()
    {
        G.Fresh();
        // Pressing at (200, 200) and dragging to (300, 200) is 100 pixels to the right, which must
        // give a full +1 on the Move axis's x, to two decimals; releasing must return the axis to
        // exactly zero.
        G.Do("touch Canvas/HUD/Joystick down 200 200", "touch Canvas/HUD/Joystick drag 300 200");
        Assert.Equal(1f, JoystickManager.GetAxis("Move").x, 2);
        G.Do("touch Canvas/HUD/Joystick up");
        Assert.Equal(Vector2.zero, JoystickManager.GetAxis("Move"));
        G.Do("axis Move 0 1");
        Assert.Equal(1f, JoystickManager.GetAxis("Move").y);
        // The HUD's Inventory button and the Inventory key toggle the same flag: the touch opens
        // the inventory, and the key's press and release close it again.
        G.Do("axis Move 0 0", "touch Canvas/HUD/Inventory up");
        Assert.True(GameUI.acriveInventory);
        G.Do("key Inventory down", "key Inventory up");
        Assert.False(GameUI.acriveInventory);
    }

    [Fact]
    public void J03_WalkAndRoll()
    {
        G.Fresh();
        var start = P.transform.position;
        var cam = P.mainCamera.transform.position;
        // Holding the stick fully right for one second must move the player between 4 and 7 units
        // along x and pull the camera more than 2 units after it.
        G.Do("touch Canvas/HUD/Joystick down 200 200", "touch Canvas/HUD/Joystick drag 300 200", "wait 1");
        Assert.InRange(P.transform.position.x - start.x, 4f, 7f);
        Assert.True(P.mainCamera.transform.position.x > cam.x + 2);
        // Roll takes effect at once, with statusRolling at 90. After a second the state is back to
        // Defolt and the value is between 92 and 99, so it refills over time.
        G.Do("touch Canvas/HUD/Roll down");
        Assert.Equal(Player.States.Rolling, P.PlayerStates);
        Assert.Equal(90f, P.statusRolling, 0);
        G.Do("wait 1");
        Assert.Equal(Player.States.Defolt, P.PlayerStates);
        Assert.InRange(P.statusRolling, 92f, 99f);
    }

    [Fact]
    public void J04_MeleeHurtsEnemyInFrontAndWeaponBreaks()
    {
        G.Fresh();
        Core.pis.isGod = true;
        G.Floor("Bunker1");
        // The enemies are gathered before the player walks in, so their health can be watched
        // during the fight.
        var enemies = G.EnemyRoom().enemyOnRoom.Select(e => e.GetComponent<Enemy>()).ToList();
        G.WalkToRoom(enemies[0].curentRoom);
        G.Fight(() => enemies.Any(e => e.health < e.maxHealth));
        // Item 20 is equipped with status 4, so the next fight must wear it out: the weapon object
        // becomes null, the item leaves the inventory, and equipment slot 1 goes back to
        // FastItem.none.
        var knife = G.Give(20);
        knife.status = 4;
        Core.pis.inventory.UseItem(knife, false);
        Assert.Same(knife, P.weapon.weaponObj.item);
        G.Fight(() => P.weapon.weaponObj == null);
        Assert.DoesNotContain(knife, Core.pis.inventory.items);
        Assert.Equal(FastItem.none, Core.pis.inventory.equipment[1]);
    }

    [Fact]
    public void J05_GunShootsBulletsThatHurtEnemies()
    {
        G.Fresh();
        Core.pis.isGod = true;
        G.Floor("Bunker1");
        var smg = G.Give(34);
        Core.pis.inventory.UseItem(smg, false);
        // The status is read before any shot, so the final check shows that firing item 34 lowers
        // it.
        float status = smg.status;
        // Two zombies that come to point-blank, where they stop to attack.
        var enemies = new[] { -1f, 1f }.Select(x => UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Enemy/SimpleZombie"),
            P.curentRoom.transform.position + new Vector3(x, 0, 0), Quaternion.identity).GetComponent<Enemy>()).ToList();
        enemies.ForEach(e => e.curentRoom = P.curentRoom);
        // Both zombies, one unit to the left and one to the right of the room's centre, must lose
        // health, and the gun's status must drop below its starting value.
        G.Fight(() => enemies.All(e => e.health < e.maxHealth));
        Assert.True(smg.status < status);
    }

    [Fact]
    public void J06_EveryEnemyKindFindsChasesAndAttacks()
    {
        G.Fresh();
        Core.pis.isGod = true;
        G.Floor("Bunker1");
        var room = P.curentRoom;
        // Each pair holds an enemy prefab name and whether it must close in on the player;
        // LowRaider and HighRaider only need to hurt the player.
        foreach (var (kind, chases) in new[] { ("SimpleZombie", true), ("BoomerZombie", true), ("SpitterBoomerZombie", true),
            ("JumperMutant", true), ("SimpleRaider", true), ("LowRaider", false), ("HighRaider", false) })
        {
            // The enemy spawns 9 units from the player toward the room's centre. When the player
            // stands within 0.5 of the centre, that direction is too short to normalize well, so
            // +x is used instead.
            var to = room.transform.position - P.transform.position;
            var pos = P.transform.position + (to.magnitude > 0.5f ? to.normalized : Vector3.right) * 9;
            var e = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Enemy/" + kind), pos, Quaternion.identity).GetComponent<Enemy>();
            e.curentRoom = room;
            bool hurt = false, near = false;
            // The loop steps by Engine.Step for at most 15 seconds. It stops early once the enemy
            // has hurt the player and, if it is a chaser, has come within 8 units. Health is reset
            // to 100 before each step, so any reading below 100 marks a hit in that step.
            for (float t = 0; t < 15 && !(hurt && (near || !chases)); t += Engine.Step)
            {
                P.health = 100;
                G.Do("wait 0.02");
                hurt |= P.health < 100;
                near |= (e.transform.position - P.transform.position).magnitude < 8;
            }
            // Besides hurting the player, the enemy must have locked onto the player's transform
            // as its target.
            Assert.True(e.target == P.transform, kind + " found no one");
            Assert.True(hurt, kind + " did not hurt");
            Assert.True(near || !chases, kind + " did not chase");
            // Its bar hides while the enemy stands behind (above) the camera.
            var bar = Core.hud.otherHealthBar.hPBars.Single(b => b.hp == (IHealth)e);
            // Lifting the enemy 100 units puts it far above the camera. SetPosition is then called
            // directly on the bar, without waiting for a frame.
            e.transform.position += Vector3.up * 100;
            Core.hud.otherHealthBar.SetPosition(bar);
            Assert.False(bar.gameObject.activeSelf, kind + "'s bar shows behind the camera");
            // 10000 damage ends this enemy before the next kind spawns, so only one of them fights
            // at a time.
            e.DamageMessage(10000, null);
        }
        // A cast forward reaches only as far as it is asked: the player 7 units ahead is within 10, not within 5.
        var dir = room.transform.position - P.transform.position;
        // The direction is flattened onto the ground plane so the casts stay level. The zombie is
        // then turned to look back along it, at the player.
        dir = dir.magnitude > 0.5f ? new Vector3(dir.x, 0, dir.z).normalized : Vector3.right;
        var z = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Enemy/SimpleZombie"), P.transform.position + dir * 7, Quaternion.identity).GetComponent<Enemy>();
        z.transform.rotation = Quaternion.LookRotation(-dir);
        z.target = P.transform;
        Assert.True(z.RayForward(10) && z.SphereForward(10), "not seen within 10");
        Assert.False(z.RayForward(5) || z.SphereForward(5), "seen within 5");
    }

    [Fact]
    public void J07_BossesFightWithAllAttacksAndOpenShelters()
    {
        G.Fresh();
        Core.pis.isGod = true;
        // Each boss floor is paired with the shelter key that beating its boss must set.
        foreach (var (floor, key) in new[] { ("BossZombie", "shelter236"), ("BossRaider", "shelter334"), ("BossMutant", "shelter489") })
        {
            G.Floor(floor);
            // The boss is taken from the room whose config index is 1; in J12, index 0 marks the
            // start room.
            var end = Core.proceduralGenerate.rooms.Single(r => r.leaf.roomContainer.indexConfig == 1);
            G.WalkToRoom(end);
            var boss = end.enemyOnRoom[0].GetComponent<Enemy>();
            var seen = new HashSet<int>();
            var raider = boss as BossRaider;
            // hand starts out true for every boss that is not a BossRaider, so only the raider
            // boss has to land a hand hit.
            bool hurt = false, hand = raider == null;
            // The loop runs for up to 60 seconds, until the boss has used attack types 1, 2 and 3,
            // has hurt the player and, for the raider, has hit with its hand.
            for (float t = 0; t < 60 && !(hurt && hand && seen.IsSupersetOf(new[] { 1, 2, 3 })); t += Engine.Step)
            {
                P.health = 100;
                var away = P.transform.position - boss.transform.position;
                away = new Vector3(away.x, 0, away.z).normalized;
                // The stick cycles every 4 seconds: still for the first 2 seconds, then 1 second
                // away from the boss and 1 second sideways. In odd 12-second blocks it heads
                // toward the boss for the last 2 seconds instead. For example, at t = 14.5, c is
                // 2.5 and (int)(t / 12) is 1, so the stick points at the boss.
                float c = t % 4;
                G.Axis(c < 2 ? Vector3.zero : (int)(t / 12) % 2 == 1 ? -away : c < 3 ? away : new Vector3(-away.z, 0, away.x));
                seen.Add(boss._typeAttack);
                hurt |= P.health < 100;
                // The hand hits for 12 to 20, more than a bullet or a grenade.
                hand = hand || P.health <= 88 && raider.handAttack.onAttacked;
            }
            Assert.True(seen.IsSupersetOf(new[] { 1, 2, 3 }), floor + " used " + string.Join(",", seen));
            Assert.True(hurt, floor);
            Assert.True(hand, "the raider boss's hand did not hurt");
            // The stick is released so the phase checks below run with the player standing still.
            G.Do("axis Move 0 0");
            // The raider boss's call timer runs out in a long throw phase: back to shooting, it throws no more grenades.
            if (raider != null)
            {
                raider.timeThrow = 60;
                // These waits follow one full cycle, 1 to 2 to 3 and back to 1, allowing 30, 30,
                // 40 and 10 seconds for each change. The grenades present at the end are recorded,
                // so Except shows only grenades thrown later.
                G.Until(() => raider._typeAttack == 1, 30);
                G.Until(() => raider._typeAttack == 2, 30);
                G.Until(() => raider._typeAttack == 3, 40);
                G.Until(() => raider._typeAttack == 1, 10);
                var thrown = UnityEngine.Object.FindObjectsOfType<Grenade>();
                G.Do("wait 2");
                // Two seconds into shooting, the animator's Throw flag must be off and no new
                // grenade may exist.
                Assert.False(raider.anim.GetBool("Throw"));
                Assert.Empty(UnityEngine.Object.FindObjectsOfType<Grenade>().Except(thrown));
            }
            // The zombie boss's swipe, chosen with the player at the far end of its range, hurts the player there.
            if (boss is BossZombie zombie)
            {
                // The direction is fixed only once the boss is at attack type 0.
                G.Until(() => zombie._typeAttack == 0);
                var dir = P.transform.position - boss.transform.position;
                dir = new Vector3(dir.x, 0, dir.z).normalized;
                // On every step the boss is turned toward the player, and the player is kept 0.1
                // inside the swipe's maximum distance, until the boss picks attack 3.
                float reach = zombie.swimpAttack.distanceAttack.max - 0.1f;
                G.Until(() =>
                {
                    boss.transform.rotation = Quaternion.LookRotation(dir);
                    P.transform.position = boss.transform.position + dir * reach;
                    return zombie._typeAttack == 3;
                });
                bool swiped = false;
                // For the second that follows, health is reset on each step, and any drop counts
                // as the swipe landing.
                for (float t = 0; t < 1; t += Engine.Step)
                {
                    P.health = 100;
                    G.Do("wait 0.02");
                    swiped |= P.health < 100;
                }
                Assert.True(swiped, "a swipe chosen at " + reach + " did not hurt");
            }
            // The raider boss dies mid-throw.
            G.Until(() => raider == null || raider._typeAttack == 2, 30);
            // 100000 damage kills any of the bosses in a single call. The grenades alive at that
            // moment are recorded, so the later check only looks at grenades thrown afterwards.
            boss.DamageMessage(100000, P);
            var grenades = UnityEngine.Object.FindObjectsOfType<Grenade>();
            G.Do("wait 0.1");
            // After 0.1 seconds the shelter key must be set, and G.Out must hold the achievement
            // line built from the floor name minus its first four letters, upper-cased: BossZombie
            // gives ZOMBIE. The exit button must also show.
            Assert.True(Core.pis.GetDictionaryShelters(key), key);
            Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_BOSS_" + floor.Substring(4).ToUpper(), G.Out.ToString());
            Assert.True(G.Shown("Canvas/HUD/ExitBunker"));
            // The shared boss bar is hidden, not destroyed, for a next boss.
            var bossBar = Core.hud.otherHealthBar.bossBar;
            Assert.False(bossBar == null || bossBar.gameObject.activeSelf, "boss bar destroyed or still shown");
            // The zombie and mutant bosses stop here; the grenade checks below apply only to the
            // raider boss.
            if (raider == null)
                continue;
            // No grenade comes after, none hurts the player where one would land (the raiders it called die too).
            foreach (var e in UnityEngine.Object.FindObjectsOfType<Enemy>().Where(e => !e.die))
                e.DamageMessage(100000, P);
            // The player is walked to within 0.5 of a point 2 units in front of the boss. Health
            // is reset after 2.5 seconds, so only the following 3 seconds are judged.
            G.WalkTo(boss.transform.position + boss.transform.forward * 2, 0.5f);
            G.Do("wait 2.5");
            P.health = 100;
            G.Do("wait 3");
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Grenade>().Except(grenades));
            Assert.Equal(100, P.health);
        }
        // After all three floors, the exit button must lead to the Map scene.
        G.Do("click Canvas/HUD/ExitBunker");
        G.Until(() => G.Scene == "Map");
    }

    [Fact]
    public void J08_DeadEnemyGivesScoreAndLeavesLootBag()
    {
        G.Fresh();
        Core.pis.isGod = true;
        G.Floor("Bunker1");
        var room = G.EnemyRoom();
        G.WalkToRoom(room);
        var enemies = UnityEngine.Object.FindObjectsOfType<Enemy>().ToList();
        // Each enemy takes exactly its remaining health as damage. The score must grow by
        // maxHealth / 5 per kill, truncated to an int, so an enemy with 52 max health gives 10.
        foreach (var enemy in enemies)
            enemy.DamageMessage(enemy.health, P);
        Assert.Equal(enemies.Sum(x => (int)(x.maxHealth / 5)), Core.pis.score.Value);
        Assert.Equal(enemies.Count, Core.pis.countKills);
        Assert.Empty(room.enemyOnRoom);
        // After 1.5 seconds the player walks within 1 unit of the first enemy killed in this room
        // and presses Use. 1.2 seconds later the panel for the other inventory must show.
        G.Do("wait 1.5");
        G.WalkTo(enemies.First(x => x.curentRoom == room).transform.position, 1);
        G.Do("key Use down", "key Use up", "wait 1.2");
        Assert.True(G.Shown("Canvas/Inventory/Backpack/Other"));
        // The single open container is the dead enemy itself, and its inventory list is the loot.
        var e = G.One<InventoryMenu>().otherInv.inventories.Single().GetComponent<Enemy>();
        var loot = e.inventory.items;
        Assert.NotEmpty(loot);
        // The inventory is closed and Use is pressed again on the same spot, and the panel must
        // show again.
        G.Do("key Inventory down", "key Inventory up", "key Use down", "key Use up");
        Assert.True(G.Shown("Canvas/Inventory/Backpack/Other"), "an opened container is not offered again");
        G.Do("key Inventory down", "key Inventory up");
        // Turning the room off and on must replace the dead enemy with a Loot_Bag that holds the
        // very same list object, compared by reference.
        room.SetActive(false);
        room.SetActive(true);
        G.Do("wait 0.1");
        Assert.True(e == null);
        Assert.Contains(room.GetComponentsInChildren<ObjectInventory>(), b => b.name.StartsWith("Loot_Bag") && b.items == loot);
        // A dead enemy that no room holds (as the raider boss calls them) also turns into a bag when it comes on again.
        var lone = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Enemy/SimpleZombie"), P.transform.position + Vector3.right * 2, Quaternion.identity).GetComponent<Enemy>();
        G.Do("wait 0.1");
        lone.DamageMessage(lone.health, P);
        var items = lone.inventory.items;
        // The same off-and-on cycle is applied to the enemy's own object, since no room holds it.
        lone.gameObject.SetActive(false);
        lone.gameObject.SetActive(true);
        G.Do("wait 0.1");
        Assert.True(lone == null);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<ObjectInventory>(), b => b.name.StartsWith("Loot_Bag") && b.items == items);
    }

    [Fact]
    public void J09_ArmourDeathRevivalAndNewRun()
    {
        G.Fresh();
        // Item 50 is worn, so 40 damage must leave health between 61 and 99: the item takes part
        // of the hit and loses status.
        var helmet = G.Give(50);
        Core.pis.inventory.UseItem(helmet, false);
        float status = helmet.status;
        P.DamageMessage(40, null);
        Assert.InRange(Core.pis.health, 61f, 99f);
        Assert.True(helmet.status < status);
        // With one defibrillator, a 500-damage hit kills the player and shows Revival. Use must
        // then bring back full health and spend the defibrillator.
        Core.pis.defibrillator = 1;
        P.DamageMessage(500, null);
        Assert.True(P.die);
        G.Do("wait 0.1");
        Assert.True(G.Shown("Canvas/Revival"));
        G.Do("click Canvas/Revival/Use", "wait 1.5");
        Assert.False(P.die);
        Assert.Equal(0, Core.pis.defibrillator);
        Assert.Equal(Core.pis.maxHealth.Value, Core.pis.health);
        // Before the second death the player wears item 44, carries item 8, and has food and water
        // at 50. Die then Continue must start a new run in the Store with full health, food and
        // water at 100, an empty inventory, and index -1 in every equipment slot.
        Core.pis.inventory.UseItem(G.Give(44), false);
        G.Give(8);
        Core.pis.food = new SafeFloat(50);
        Core.pis.water = new SafeFloat(50);
        P.DamageMessage(500, null);
        G.Do("wait 0.1", "click Canvas/Revival/Die");
        Assert.True(G.Shown("Canvas/Dead"));
        G.Do("click Canvas/Dead/Continue");
        G.Until(() => Core.player != null && !Core.player.die);
        Assert.Equal("Store", G.Scene);
        Assert.Equal(Core.pis.maxHealth.Value, Core.pis.health);
        Assert.Equal(100f, Core.pis.food.Value, 1);
        Assert.Equal(100f, Core.pis.water.Value, 1);
        Assert.Empty(Core.pis.inventory.items);
        Assert.All(Core.pis.inventory.equipment, e => Assert.Equal(-1, e.index));
    }

    [Fact]
    public void J10_HungerHurtsAndEatingRestores()
    {
        G.Fresh();
        // Food at 0.2 runs out within 5 seconds. Health must then lie between 99 and 99.9, and the
        // Food label must show 0 in red.
        Core.pis.food = new SafeFloat(0.2f);
        G.Do("wait 5");
        Assert.Equal(0f, Core.pis.food.Value);
        Assert.InRange(Core.pis.health, 99f, 99.9f);
        Assert.Equal("0", G.Text("Canvas/HUD/Information/Food"));
        Assert.Equal(Color.red, G.Find("Canvas/HUD/Information/Food").GetComponent<UnityEngine.UI.Text>().color);
        // Item 0, used from the backpack's info panel, must bring food to between 29.9 and 30 and
        // leave the inventory.
        var meat = G.Give(0);
        G.Do("key Inventory down", "key Inventory up");
        G.ClickSlot(meat);
        G.Do("click Canvas/Inventory/Backpack/Info/Actions/Use");
        Assert.InRange(Core.pis.food.Value, 29.9f, 30f);
        Assert.DoesNotContain(meat, Core.pis.inventory.items);
    }

    [Fact]
    public void J11_LevelUpAndAbilityUpgrade()
    {
        G.Fresh();
        // Killed(250) must take the player from level 1 to 2 with one ability point, and the level
        // bar must then be between 0.2 and 0.25 full.
        P.Killed(250);
        Assert.Equal(2, Core.pis.level.Value);
        Assert.Equal(1, Core.pis.ability.Value);
        G.Do("wait 0.1");
        Assert.True(G.Shown("Canvas/HUD/LevelUp"));
        Assert.Equal("2", G.Text("Canvas/HUD/Level/Text"));
        Assert.InRange(G.Find("Canvas/HUD/Level/Bar").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.2f, 0.25f);
        // The LevelUp banner must be gone after 5 seconds.
        G.Do("wait 5");
        Assert.False(G.Shown("Canvas/HUD/LevelUp"));
        // Opening the Speed ability shows level 0/5. Upgrade must spend the point, set the ability
        // to 1, hide the Upgrade button and set _speedMove to 7.
        G.Do("key Inventory down", "key Inventory up", "click Canvas/Inventory/Tabs/Abilities", "click Canvas/Inventory/Abilities/Tabs/Speed");
        Assert.True(G.Shown("Canvas/Inventory/Abilities/Speed"));
        G.Do("click Canvas/Inventory/Abilities/Speed/Speed");
        Assert.Equal("0/5", G.Text("Canvas/Inventory/Abilities/Info/Level"));
        G.Do("click Canvas/Inventory/Abilities/Info/Upgrade");
        Assert.Equal(1, Core.pis.speedUpAbility.curent);
        Assert.Equal(0, Core.pis.ability.Value);
        Assert.False(G.Shown("Canvas/Inventory/Abilities/Info/Upgrade"));
        Assert.Equal(7f, P._speedMove);
    }

    [Fact]
    public void J12_FloorRoomsHallsDoorsOpenAsPlayerWalksIn()
    {
        G.Fresh();
        Core.pis.isGod = true;
        G.Floor("Bunker1");
        var g = Core.proceduralGenerate;
        // offsetLeafs is the step between neighbouring leaf positions. The sum counts, for each
        // room, the rooms one step to its right on the same row or one step above on the same
        // column, so each neighbouring pair is counted once. That total must equal the halls
        // stored across all leaves. For example, rooms at (0,0), (s,0) and (s,s) form two pairs,
        // so they need two halls.
        int step = (int)g.offsetLeafs;
        Assert.Equal(g.rooms.Sum(r => g.rooms.Count(n => n.leaf.position.x - r.leaf.position.x == step && n.leaf.position.y == r.leaf.position.y
            || n.leaf.position.y - r.leaf.position.y == step && n.leaf.position.x == r.leaf.position.x)), g.rooms.Sum(r => r.leaf.halls.Count));
        // The start room must hold the player, be open, have no enemies and contain a MoveTo. The
        // room with config index 1 must contain a Teleport, which is found even while inactive.
        var start = g.rooms.Single(r => r.leaf.roomContainer.indexConfig == 0);
        Assert.Same(start, P.curentRoom);
        Assert.True(start.isOpened);
        Assert.Empty(start.enemyOnRoom);
        Assert.NotNull(start.GetComponentInChildren<MoveTo>());
        Assert.NotNull(g.rooms.Single(r => r.leaf.roomContainer.indexConfig == 1).GetComponentInChildren<Teleport>(true));
        // Every other room has enemies, and there are at least twice as many ProceduralDoor
        // objects as halls.
        Assert.All(g.rooms.Where(r => r != start), r => Assert.NotEmpty(r.enemyOnRoom));
        Assert.True(Engine.Live.Count(o => o.GetComponent<ProceduralDoor>() != null) >= 2 * g.rooms.Sum(r => r.leaf.halls.Count));
        Assert.True(G.Shown("Canvas/NameLevel"));
        Assert.Equal("Bunker 1. Floor 1", G.Text("Canvas/NameLevel/Text"));
        // The next enemy room starts closed, with its enemy inactive. Walking in must open it,
        // activate the enemy and add the room to the map menu's rooms.
        var next = G.EnemyRoom();
        var enemy = next.enemyOnRoom[0].gameObject;
        Assert.False(next.isOpened || enemy.activeInHierarchy);
        G.WalkToRoom(next);
        Assert.Same(next, P.curentRoom);
        Assert.True(next.isOpened && enemy.activeInHierarchy);
        Assert.Contains(next, G.Find("Canvas/Inventory/Map").GetComponent<MapMenu>().rooms);
        // The NameLevel banner must be hidden within 3 seconds.
        G.Do("wait 3");
        Assert.False(G.Shown("Canvas/NameLevel"));
        // Settings the start never uses, on a copy of this generator: a grid the automaton empties (two rooms drawn
        // on nine cells) is drawn again; past the one once-only config the remaining rooms take the first config.
        ProceduralGenerate Copy(int seed, ProceduralGenerate.Count maps, params EnviermentRoom[] configs)
        {
            (g.leafs, g.rooms, g.maps) = (new List<Leaf>(), new List<ProceduralRoom>(), maps);
            // An empty configs array keeps the generator's current room configs.
            g.roomConfigs = configs.Length > 0 ? configs.ToList() : g.roomConfigs;
            // UnityEngine.Random is seeded just before the copy is made, so its draws repeat from
            // run to run.
            UnityEngine.Random.InitState(seed);
            return UnityEngine.Object.Instantiate(g.gameObject).GetComponent<ProceduralGenerate>();
        }
        // With seed 1, this count must end with exactly two rooms.
        Assert.Equal(2, Copy(1, new ProceduralGenerate.Count(2, 3, new Point(3, 3))).rooms.Count);
        // One config with probability 1 and once set: the copy must have more than three leaves,
        // and every leaf must still get a room.
        var once = Copy(1, new ProceduralGenerate.Count(7, 9, new Point(3, 3)), new EnviermentRoom { config = g.roomConfigs[0].config, probability = 1, once = true });
        Assert.True(once.leafs.Count > 3);
        Assert.Equal(once.leafs.Count, once.rooms.Count);
    }

    [Fact]
    public void J13_TeleportAsksThenNextFloorAndWayOut()
    {
        G.Fresh();
        Core.pis.isGod = true;
        G.Floor("Bunker1");
        // Walking within 0.5 of the end room must show NextFloor and hide the HUD. Exit must close
        // the panel and stay in Bunker1.
        G.WalkToRoom(Core.proceduralGenerate.rooms.Single(r => r.leaf.roomContainer.indexConfig == 1), 0.5f);
        G.Do("wait 0.1");
        Assert.True(G.Shown("Canvas/NextFloor"));
        Assert.False(G.Shown("Canvas/HUD"));
        G.Do("click Canvas/NextFloor/Exit");
        Assert.True(G.Shown("Canvas/HUD"));
        Assert.Equal("Bunker1", G.Scene);
        // Use opens the panel again and Move loads Bunker1_2. There, Use beside the start room's
        // MoveTo must lead to the Map.
        G.Do("key Use down", "key Use up", "click Canvas/NextFloor/Move");
        G.Until(() => G.Scene == "Bunker1_2" && Core.player != null && Core.player.curentRoom != null);
        G.WalkTo(P.curentRoom.GetComponentInChildren<MoveTo>().transform.position, 2);
        G.Do("key Use down", "key Use up");
        G.Until(() => G.Scene == "Map");
    }

    [Fact]
    public void J14_ContainersOpenCombineTakePutAndFilter()
    {
        G.Fresh();
        Core.pis.isGod = true;
        G.Floor("Bunker1");
        var knife = G.Give(20);
        var a = P.curentRoom.lootObject[0];
        // The room's first loot object is moved 4 units back on x and z from the centre, and a
        // second Box is placed 1 unit to its right, so the player stands between the two.
        a.position = P.curentRoom.transform.position - new Vector3(4, 0, 4);
        var b = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Loot/Box"), a.position + Vector3.right, Quaternion.identity).GetComponent<ObjectInventory>();
        G.WalkTo(a.position + Vector3.right * 0.5f, 0.5f);
        // Use shows the Using panel first. After 1.6 more seconds the combined container opens
        // with an empty name.
        G.Do("key Use down", "key Use up", "wait 0.5");
        Assert.True(G.Shown("Canvas/Using"));
        G.Do("wait 1.6");
        Assert.True(G.Shown("Canvas/Inventory/Backpack/Other"));
        Assert.Equal("", G.Text("Canvas/Inventory/Backpack/Other/Name"));
        var box = a.GetComponent<ObjectInventory>();
        Assert.True(box.items.Count > 0 && b.items.Count > 0);
        // The item taken is the first one, across both boxes, whose type is neither 5 nor 6.
        var item = box.items.Concat(b.items).First(i => i.type != 5 && i.type != 6);
        // With maxWeigth at 0, Take must fail and show the full-inventory message; once the limit
        // is back at 20, the same Take succeeds.
        Core.pis.inventory.maxWeigth = 0;
        G.ClickSlot(item);
        G.Do("click Canvas/Inventory/Backpack/Other/Take");
        Assert.Equal("Инвентарь заполнен", G.Text("Canvas/Inventory/Message/Text"));
        Core.pis.inventory.maxWeigth = 20;
        G.Do("click Canvas/Inventory/Message/Ok");
        G.ClickSlot(item);
        G.Do("click Canvas/Inventory/Backpack/Other/Take");
        Assert.Contains(item, Core.pis.inventory.items);
        G.ClickSlot(item);
        G.Do("click Canvas/Inventory/Backpack/Other/Put");
        Assert.DoesNotContain(item, Core.pis.inventory.items);
        // TakeAll empties both boxes. The item that was put back is looked for by index, not by
        // reference.
        G.Do("click Canvas/Inventory/Backpack/Other/TakeAll");
        Assert.Empty(box.items.Concat(b.items));
        Assert.Contains(Core.pis.inventory.items, i => i.index == item.index);
        // The weight label shows one decimal against the 20 kg limit, so a weight of 3.24 reads
        // 3.2 / 20kg, and the bar's fill is 3.24 / 20 = 0.162, checked to three places.
        Assert.Equal(string.Format("{0:0.0} / 20kg", Core.pis.inventory.Weigth()), G.Text("Canvas/Inventory/Backpack/Weight"));
        Assert.Equal(Core.pis.inventory.Weigth() / 20, G.Find("Canvas/Inventory/Backpack/WeightBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        // Toggling the inventory twice reopens the backpack. The Food filter must then show
        // exactly the type-2 items, in inventory order, and not the knife.
        G.Do("key Inventory down", "key Inventory up", "key Inventory down", "key Inventory up", "click Canvas/Inventory/Backpack/Types/Food");
        var shown = UnityEngine.Object.FindObjectsOfType<EquipItem>().Where(s => !s.free).Select(s => s.item).ToList();
        Assert.Equal(Core.pis.inventory.items.Where(i => i.type == 2), shown);
        Assert.DoesNotContain(knife, shown);
        // Box a is moved 10 units away and b no longer combines, so b opens alone. Opening it
        // twice in a row must still show the panel.
        a.position -= Vector3.right * 10;
        b.CombineWithOther = false;
        G.Do("key Inventory down", "key Inventory up", "key Use down", "key Use up", "key Inventory down", "key Inventory up", "key Use down", "key Use up");
        Assert.True(G.Shown("Canvas/Inventory/Backpack/Other"), "a container opened alone is not offered again");
    }

    [Fact]
    public void J15_BackpackEquipDropAndPickUp()
    {
        G.Fresh();
        var hoodie = G.Give(44);
        var pipe = G.Give(21);
        var water = G.Give(8);
        G.Do("key Inventory down", "key Inventory up");
        Assert.True(G.Shown("Canvas/Inventory/Backpack/Slots"));
        G.ClickSlot(hoodie);
        // Using item 44 must raise the weight limit to 30 and turn on its clothes object; using
        // item 21 must equip it as the weapon.
        G.Do("click Canvas/Inventory/Backpack/Info/Actions/Use");
        Assert.Equal(30f, Core.pis.inventory.maxWeigth);
        Assert.True(P.clothesAll[Core.inventory.allItems[44].indexClothes].activeSelf);
        G.ClickSlot(pipe);
        G.Do("click Canvas/Inventory/Backpack/Info/Actions/Use");
        Assert.Same(pipe, P.weapon.weaponObj.item);
        G.ClickSlot(water);
        // Dropping item 8 removes it from the inventory and leaves exactly one ContainerItem
        // marked dropped. Use must take the item back and destroy that object.
        G.Do("click Canvas/Inventory/Backpack/Info/Actions/Drop", "key Inventory down", "key Inventory up");
        Assert.DoesNotContain(water, Core.pis.inventory.items);
        var dropped = UnityEngine.Object.FindObjectsOfType<ContainerItem>().Single(c => c.dropped);
        G.Do("wait 0.1", "key Use down", "key Use up", "wait 0.1");
        Assert.True(dropped == null);
        Assert.Contains(water, Core.pis.inventory.items);
    }

    [Fact]
    public void J16_GameMenuTabsNicknameCoinsBadges()
    {
        G.Fresh();
        Core.pis.coins = new SafeInt(12);
        Core.pis.ability = new SafeInt(2);
        // The Equipment tab replaces the Backpack. Pressing EditName and typing into the Title
        // field must set nickName.
        G.Do("key Inventory down", "key Inventory up", "click Canvas/Inventory/Tabs/Equipment");
        Assert.True(G.Shown("Canvas/Inventory/Equipment"));
        Assert.False(G.Shown("Canvas/Inventory/Backpack"));
        G.Do("click Canvas/Inventory/Equipment/EditName", "type Canvas/Inventory/Title Survivor");
        Assert.Equal("Survivor", Core.pis.nickName);
        // Coins show 12 and defibrillators 0. The Abilities badge shows 2, and the Shop badge is
        // hidden.
        Assert.Equal("12", G.Text("Canvas/Inventory/Coins"));
        Assert.Equal("0", G.Text("Canvas/Inventory/Defibrillators"));
        Assert.True(G.Shown("Canvas/Inventory/Tabs/Abilities/Count"));
        Assert.Equal("2", G.Find("Canvas/Inventory/Tabs/Abilities/Count").GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(G.Shown("Canvas/Inventory/Tabs/Shop/Count"));
        // Ability is set to 0 and then back to 2, with a step after each, and the badge must show
        // again.
        Core.pis.ability = new SafeInt(0);
        G.Do("wait 0.1");
        Core.pis.ability = new SafeInt(2);
        G.Do("wait 0.1");
        Assert.True(G.Shown("Canvas/Inventory/Tabs/Abilities/Count"), "a badge hidden at zero shows the same count again");
    }

    [Fact]
    public void J17_MailItemsTakenOneByOne()
    {
        G.Fresh();
        // Taking the daily gift must give 50 coins.
        G.Do("click Canvas/DailyGift/Take");
        Assert.Equal(50, Core.pis.coins.Value);
        // A mail entry of item 8 with count 2 is taken one at a time through its slot's Take
        // button. The first take leaves 1 in mail and 1 in the inventory; the second removes the
        // entry, brings the inventory to 2 and hides the slot.
        Core.pis.mail.AddItem(new FastItem(8, 2));
        var water = Core.pis.mail.items.Single(i => i.index == 8);
        Assert.Equal(2, water.count);
        G.Do("key Inventory down", "key Inventory up", "click Canvas/Inventory/Tabs/Shop");
        var slot = G.One<MailMenu>().mailItems.Single(m => m.fastItem == water);
        G.Do("click " + G.PathOf(slot.gameObject) + "/Take");
        Assert.Equal(1, water.count);
        Assert.Equal(1, Core.pis.inventory.items.Single(i => i.index == 8).count);
        G.Do("click " + G.PathOf(slot.gameObject) + "/Take");
        Assert.DoesNotContain(water, Core.pis.mail.items);
        Assert.Equal(2, Core.pis.inventory.items.Single(i => i.index == 8).count);
        Assert.False(slot.gameObject.activeSelf);
    }

    [Fact]
    public void J18_TvAdGivesGiftsIntoMail()
    {
        G.Fresh();
        G.Do("click Canvas/DailyGift/Take");
        // The sum adds mail item counts, coins and defibrillators, so any gift, whether an item or
        // a currency, raises it by the gift's count.
        Func<int> all = () => Core.pis.mail.items.Sum(i => i.count) + Core.pis.coins.Value + Core.pis.defibrillator;
        int before = all();
        G.WalkTo(G.Find("TV").transform.position, 2);
        G.Do("key Use down", "key Use up", "wait 0.1");
        Assert.True(G.Shown("Canvas/Gifts"));
        var gifts = Core.hud.GetGiftsMenu.fastItems.ToList();
        Assert.NotEmpty(gifts);
        Core.hud.GetGiftsMenu.AddItems(Core.hud.GetGiftsMenu.fastItems); // handed its own list again, the pack keeps it
        G.Do("click Canvas/Gifts/Take");
        Assert.False(G.Shown("Canvas/Gifts"));
        // Taking must raise the sum by exactly the gifts' counts, so handing the pack its own list
        // again must not have doubled them.
        Assert.Equal(before + gifts.Sum(i => i.count), all());
    }

    [Fact]
    public void J19_DailyGiftOncePerDayAndRateUs()
    {
        G.Fresh();
        Assert.True(G.Shown("Canvas/DailyGift"));
        G.Do("click Canvas/DailyGift/Take");
        Assert.False(G.Shown("Canvas/DailyGift"));
        // RateUs is set to 9 before G.Fresh(true). The daily gift taken before must not show
        // again, RateUs must show in place of the HUD, and Never must store -1.
        PlayerPrefs.SetInt("RateUs", 9);
        G.Fresh(true);
        Assert.False(G.Shown("Canvas/DailyGift"));
        Assert.True(G.Shown("Canvas/RateUs"));
        Assert.False(G.Shown("Canvas/HUD"));
        G.Do("click Canvas/RateUs/Never");
        Assert.Equal(-1, PlayerPrefs.GetInt("RateUs"));
        Assert.True(G.Shown("Canvas/HUD"));
    }

    [Fact]
    public void J20_SettingsPauseFpsSocialButtons()
    {
        G.Fresh();
        G.Do("wait 1");
        // After one second the FPS label must read between 45 and 55.
        Assert.InRange(int.Parse(G.Text("Canvas/HUD/FPS")), 45, 55);
        G.Do("touch Canvas/HUD/Setting up");
        Assert.True(G.Shown("Canvas/Setting"));
        Assert.True(GameUI.acriveSetting);
        // With Settings open, half a second of full right stick must not move the player along x,
        // to one decimal.
        var pos = P.transform.position;
        G.Do("axis Move 1 0", "wait 0.5", "axis Move 0 0");
        Assert.Equal(pos.x, P.transform.position.x, 1);
        // Leaderboard and Achievements must each add a Social line to G.Out, and Close must bring
        // the HUD back.
        G.Do("click Canvas/Setting/Leaderboard", "click Canvas/Setting/Achievements", "click Canvas/Setting/Close");
        Assert.Contains("Social: leaderboard", G.Out.ToString());
        Assert.Contains("Social: achievements", G.Out.ToString());
        Assert.True(G.Shown("Canvas/HUD"));
        Assert.False(GameUI.acriveSetting);
    }

    [Fact]
    public void J21_WorldMapShelters()
    {
        G.Fresh();
        // Use at the Store's Exit leads to the Map. There, only Bunker1 must be active, and the
        // marker sprites must read current, logo, then blocked three times.
        G.WalkTo(G.Find("Exit").transform.position, 2);
        G.Do("key Use down", "key Use up");
        G.Until(() => G.Scene == "Map");
        G.Do("wait 0.1");
        Assert.True(G.Find("Bunker1").GetComponent<ShelterMap>().onActive);
        Assert.False(G.Find("Bunker2").GetComponent<ShelterMap>().onActive);
        Assert.Equal(new[] { "current", "logo", "blocked", "blocked", "blocked" }, G.Find("Canvas/Markers").GetComponentsInChildren<UnityEngine.UI.Image>().Select(i => i.sprite.name));
        // Tapping the inactive Bunker2 must open no dialogue.
        G.Do("tap Bunker2");
        Assert.False(G.Shown("Canvas/Dialogue"));
        var cam = Camera.main.transform.position;
        // Dragging 100 pixels to the right across Canvas/Drag must move the camera to a greater x.
        G.Do("touch Canvas/Drag down 600 300", "touch Canvas/Drag drag 700 300", "wait 0.5");
        Assert.True(Camera.main.transform.position.x > cam.x);
        // Tapping Bunker1 must open its dialogue with Level3 shown, and Go must load Bunker1.
        G.Do("touch Canvas/Drag up", "tap Bunker1");
        Assert.Equal("Bunker 1", G.Text("Canvas/Dialogue/Name"));
        Assert.True(G.Shown("Canvas/Dialogue/Level3"));
        G.Do("click Canvas/Dialogue/Go");
        G.Until(() => G.Scene == "Bunker1" && Core.player != null);
    }

    [Fact]
    public void J22_SpawnAtPointOfSceneComeFrom()
    {
        G.Fresh();
        // A fresh start places the player within 3 units of the origin; coming back from the Map
        // places it within 3 units of (0, 0, 7).
        Assert.InRange((P.transform.position - Vector3.zero).magnitude, 0, 3);
        Core.gameManager.GoToScene("Map");
        G.Until(() => G.Scene == "Map");
        G.Do("wait 0.1", "click Canvas/Exit");
        G.Until(() => G.Scene == "Store" && Core.player != null);
        Assert.InRange((P.transform.position - new Vector3(0, 0, 7)).magnitude, 0, 3);
    }

    [Fact]
    public void J23_SaveAndLoadWholeState()
    {
        G.Fresh();
        // The state built here is 50 coins from the gift, item 44 worn, item 8 carried, the
        // tutorial done, a nickname, one speed level, one shelter set and level 2.
        G.Do("click Canvas/DailyGift/Take");
        var hoodie = G.Give(44);
        Core.pis.inventory.UseItem(hoodie, false);
        G.Give(8);
        Core.pis.tutorialCompleted = true;
        Core.pis.nickName = "Kept";
        Core.pis.speedUpAbility.AddAbility();
        Core.pis.SetDictionaryShelters("shelter236", true);
        P.Killed(250);
        Core.gameManager.GoToScene("Map");
        G.Until(() => G.Scene == "Map");
        // After G.Fresh(true, "Map") all of that must come back, including items 44 then 8 in that
        // order, item 44 in equipment slot 0, and two mail items.
        G.Fresh(true, "Map");
        Assert.Equal("Kept", Core.pis.nickName);
        Assert.Equal(50, Core.pis.coins.Value);
        Assert.Equal(2, Core.pis.level.Value);
        Assert.Equal(1, Core.pis.speedUpAbility.curent);
        Assert.True(Core.pis.GetDictionaryShelters("shelter236"));
        Assert.Equal(new[] { 44, 8 }, Core.pis.inventory.items.Select(i => i.index));
        Assert.Equal(44, Core.pis.inventory.equipment[0].index);
        Assert.Equal(2, Core.pis.mail.items.Count);
        G.Do("wait 0.1");
        // With shelter236 set, Bunker2 must be active on the map, unlike in J21.
        Assert.True(G.Find("Bunker2").GetComponent<ShelterMap>().onActive);
    }

    [Fact]
    public void J24_TutorialTargetHintDeathAndNickname()
    {
        G.Fresh();
        G.Do("touch Canvas/HUD/Setting up", "click Canvas/Setting/Tutorial");
        G.Until(() => G.Scene == "Tutorial" && Core.player != null && Core.hud != null);
        // In the tutorial, equipment slot 1 must hold item 26.
        Assert.Equal(26, Core.pis.inventory.equipment[1].index);
        G.Do("wait 0.1");
        Assert.Equal("Tutorial", G.Text("Canvas/NameLevel/Text"));
        var target = G.One<TutorialEnemy>();
        // Holding Attack within 1.6 units of the target for up to 10 seconds must kill it and show
        // TutorialLevelUp.
        G.WalkTo(target.transform.position, 1.6f);
        G.Do("key Attack down");
        G.Until(() => target.die, 10);
        G.Do("key Attack up", "wait 0.1");
        Assert.True(G.Shown("Canvas/TutorialLevelUp"));
        // Dying in the tutorial shows TutorialDead. End must return to the Store with the tutorial
        // marked completed, where the name prompt's Save stores the typed name.
        P.DamageMessage(1000, null);
        G.Do("wait 0.1");
        Assert.True(G.Shown("Canvas/TutorialDead"));
        G.Do("click Canvas/TutorialDead/End");
        G.Until(() => G.Scene == "Store" && Core.hud != null);
        Assert.True(Core.pis.tutorialCompleted);
        G.Do("wait 0.1");
        Assert.True(G.Shown("Canvas/TutorialHUD/InputName"));
        G.Do("type Canvas/TutorialHUD/InputName/Name Rookie", "click Canvas/TutorialHUD/InputName/Save");
        Assert.Equal("Rookie", Core.pis.nickName);
        Assert.False(G.Shown("Canvas/TutorialHUD/InputName"));
    }

    [Fact]
    public void J25_OnlineBoxPanelAndRoom()
    {
        G.Fresh();
        // Use at OnlineBox must open the Online panel and set the pause flag, and Close must clear
        // both.
        G.WalkTo(G.Find("OnlineBox").transform.position, 2);
        G.Do("key Use down", "key Use up");
        Assert.True(G.Shown("Canvas/Online"));
        Assert.True(GameUI.pause);
        G.Do("click Canvas/Online/Close");
        Assert.False(G.Shown("Canvas/Online"));
        Assert.False(GameUI.pause);
        // Going online, connecting and joining a room, then loading the Store, must create
        // Core.onlineGame with one player's info and show the ExitOnline button.
        PhotonNetwork.offlineMode = false;
        PhotonNetwork.ConnectUsingSettings("1");
        PhotonNetwork.JoinOrCreateRoom("room", null, null);
        Core.gameManager.GoToScene("Store");
        G.Until(() => Core.onlineGame != null && Core.player != null && Core.hud != null);
        G.Do("wait 0.1");
        Assert.Single(Core.onlineGame.playersInfo);
        Assert.True(G.Shown("Canvas/HUD/ExitOnline"));
        // Yes must leave the room at once. After the reload there must be no onlineGame, and the
        // scene must be the Store.
        G.Do("click Canvas/HUD/ExitOnline", "click Canvas/ExitOnline/Yes");
        Assert.False(PhotonNetwork.inRoom);
        G.Until(() => Core.player != null && Core.hud != null);
        Assert.Null(Core.onlineGame);
        Assert.Equal("Store", G.Scene);
    }

    [Fact]
    public void J26_MusicInterfaceShotAndStepSounds()
    {
        G.Fresh();
        // Music stopped by hand must be playing again within 0.1 seconds, with the clip named
        // music.
        Core.sound.audioMusic.Stop();
        G.Do("wait 0.1");
        Assert.True(Core.sound.audioMusic.isPlaying);
        Assert.Equal("music", Core.sound.audioMusic.clip.name);
        // Opening the inventory plays open. A second of walking plays step on the player's
        // AudioSource, and half a second of Attack plays punch on the first hand's source.
        G.Do("key Inventory down", "key Inventory up");
        Assert.Equal("open", Core.sound.audioSound.lastOneShot?.name);
        G.Do("key Inventory down", "key Inventory up", "axis Move 1 0", "wait 1", "axis Move 0 0");
        Assert.Equal("step", P.GetComponent<AudioSource>().lastOneShot?.name);
        G.Do("key Attack down", "wait 0.5", "key Attack up");
        Assert.Equal("punch", P.weapon.hand[0].GetComponent<AudioSource>().lastOneShot?.name);
    }

    [Fact]
    public void J27_BreakToastAndDescriptionRows()
    {
        G.Fresh();
        var helmet = G.Give(50);
        Core.pis.inventory.UseItem(helmet, false);
        // Item 50 at status 0.1 breaks on a 20-damage hit and leaves the inventory. A toast naming
        // Army helmet appears and must be gone after 3.1 seconds.
        helmet.status = 0.1f;
        P.DamageMessage(20, null);
        Assert.DoesNotContain(helmet, Core.pis.inventory.items);
        var toast = G.Find("Canvas/Messages/Message(Clone)");
        Assert.Contains("Army helmet", toast.GetComponent<Message>().text.text);
        G.Do("wait 3.1");
        Assert.True(toast == null);
        var knife = G.Give(20);
        // Item 20 at status 55 must show exactly two description rows, 0.3 kg and 55%.
        knife.status = 55;
        G.Do("key Inventory down", "key Inventory up");
        G.ClickSlot(knife);
        var rows = G.Find("Canvas/Inventory/Backpack/Info/Rows").GetComponentsInChildren<DescriptionItem>().Select(d => d.text.text).ToList();
        Assert.Equal(new[] { "0.3 kg", "55%" }, rows);
    }

    [Fact]
    public void J28_NetworkTimeUsedByBoostAndAdCooldown()
    {
        G.Fresh();
        // Network time must be within a minute of the local clock.
        Assert.InRange((DateTime.Now - TimeManager.DataNet).TotalMinutes, -1, 1);
        // With a boost that ends an hour from now, Killed(50) must give 100 score.
        Core.pis.SetBoostTime(TimeManager.DataNet.AddHours(1));
        P.Killed(50);
        Assert.Equal(100, Core.pis.score.Value);
        P.DamageMessage(500, null);
        // Reviving through the ad must store TimeADS between 1.99 and 2.01 hours after network
        // time.
        G.Do("wait 0.1", "click Canvas/Revival/ADS", "wait 0.1");
        G.Until(() => !P.die, 3);
        Assert.InRange((DateTime.Parse(PlayerPrefs.GetString("TimeADS")) - TimeManager.DataNet).TotalHours, 1.99, 2.01);
        P.DamageMessage(500, null);
        // After a full death and a new run, a third death must not offer the ad while that stored
        // time is still ahead.
        G.Do("wait 0.1", "click Canvas/Revival/Die", "click Canvas/Dead/Continue");
        G.Until(() => P != null && !P.die);
        P.DamageMessage(500, null);
        G.Do("wait 0.1");
        Assert.False(G.Shown("Canvas/Revival/ADS"), "the ad is offered again within its two hours");
    }
}
