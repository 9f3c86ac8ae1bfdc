// The rules the jobs rest on, each group of cases in one test.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Each test checks one group of game rules, mostly against the shared player state reached through
/// Core.pis: abilities, SafeInt and SafeFloat arithmetic, levelling, shelter flags,
/// password-protected saves, items and inventory weight, loot draws, input, dungeon halls and ad
/// rewards. Most tests start with G.Fresh(), so the numbers they assert all come from the same
/// starting state. Tests whose effects arrive later step time with G.Do("wait …") or Engine.Frame()
/// before asserting. The class joins the "engine" xUnit collection, so these tests never run in
/// parallel with others in that collection. That matters because they share static state such as
/// Core.pis, PlayerPrefs and JoystickManager.
/// </summary>
[Collection("engine")]
public class Rules
{
    [Fact]
    public void CustomAbilityValues()
    {
        G.Fresh();
        var health = Core.pis.healthUpAbility;
        // Seven calls are two more than the test expects to stick: curent stops at 5, showing that
        // AddAbility caps the level.
        for (int i = 0; i < 7; i++)
            health.AddAbility();
        Assert.Equal(5, health.curent);
        // At level 5 the maximum health is 225, and current health is raised along with it.
        Assert.Equal(225f, Core.pis.maxHealth.Value);
        Assert.Equal(225f, Core.pis.health);
        // Setting curent directly does nothing until Update recomputes maxHealth, which drops to
        // 150 at level 2.
        health.curent = 2;
        health.Update();
        Assert.Equal(150f, Core.pis.maxHealth.Value);
        Assert.Equal(75, health.GetNextProcent());
        // A fresh CustomAbility reports a length of 0, while the health ability reports 6.
        Assert.Equal(6, health.GetLengtn());
        Assert.Equal(0, new CustomAbility().GetLengtn());
        // Worked values at a given level: armor 200 becomes 150, speed 10 becomes 12, endurance 40
        // becomes 30, and max weight 30 becomes 45 at level 2.
        Assert.Equal(150f, new ArmorBrokerUpAbility { curent = 1 }.GetValue(200));
        Assert.Equal(12, new SpeedUpAbility { curent = 1 }.GetValue(10));
        Assert.Equal(30, new EnduranceUpAbility { curent = 1 }.GetValue(40));
        Assert.Equal(45, new MaxWeightUpAbility { curent = 2 }.GetValue(30));
        // At level 4 the weapon-wear value of 3 falls to 0.
        Assert.Equal(0, new StatusWeaponDawnAbility { curent = 4 }.GetValue(3));
        Assert.Equal(12, new DamageUpAbility { curent = 1 }.GetValue(10));
        // Hand damage rises from 250 to 300, but a base of 50 comes back unchanged, so the bonus
        // does not apply to every input.
        Assert.Equal(300, new HandDamageUpAbility { curent = 1 }.GetValue(250));
        Assert.Equal(50, new HandDamageUpAbility { curent = 1 }.GetValue(50));
        var luck = new JewAbility();
        // JewAbility's roll is checked over 100 draws: at level 0 it never succeeds, and at level
        // 4 it always does.
        Assert.DoesNotContain(true, Enumerable.Range(0, 100).Select(_ => luck.GetValue()));
        luck.curent = 4;
        Assert.DoesNotContain(false, Enumerable.Range(0, 100).Select(_ => luck.GetValue()));
    }

    [Fact]
    public void SafeIntAndSafeFloatArithmetic()
    {
        SafeInt i = new SafeInt(4);
        i += 3;
        i++;
        Assert.Equal(8, i.Value);
        Assert.True(i > 7 && i == 8 && i != 9);
        // Equality, hash code and ToString all follow the stored value, so two SafeInts holding 8
        // are interchangeable.
        Assert.Equal(new SafeInt(8), i);
        Assert.Equal(new SafeInt(8).GetHashCode(), i.GetHashCode());
        Assert.Equal("8", i.ToString());
        // Each of these floats must come back exactly, with no rounding from the wrapper.
        foreach (var v in new[] { 0f, 0.1f, -0.5f, 100f, 1e-3f })
            Assert.Equal(v, new SafeFloat(v).Value);
        SafeFloat f = 100f;
        // The small subtraction must give the same float as plain arithmetic, so the wrapper adds
        // no drift of its own.
        f -= 0.1f * 0.02f;
        Assert.Equal(100f - 0.1f * 0.02f, f.Value);
        Assert.False(f <= 0f);
        Assert.True(new SafeFloat(0.25f).Equals(0.25f));
        Assert.Equal(new SafeFloat(0.25f), new SafeFloat(0.25f));
    }

    [Fact]
    public void ScoreForNextLevelAndOneLevelUpPerCall()
    {
        G.Fresh();
        var p = Core.pis;
        // Score needed for the next level: 200 at level 1, 230 at level 2, 280 at level 3.
        Assert.Equal(200, p.scoreNextLevel);
        p.level = new SafeInt(2);
        Assert.Equal(230, p.GetScoreNextLevel());
        p.level = new SafeInt(3);
        Assert.Equal(280, p.GetScoreNextLevel());
        p.level = new SafeInt(1);
        // 150 is below 200, so the player stays at level 1.
        p.PlusScore(150);
        Assert.Equal(1, p.level.Value);
        // The total reaches 750, which is enough for two levels. Only one is taken: level 2, with
        // 750 − 200 = 550 left over, one ability point, and a threshold of 230.
        p.PlusScore(600);
        Assert.Equal((2, 550, 1, 230, 750), (p.level.Value, p.score.Value, p.ability.Value, p.scoreNextLevel, p.countScore));
        // A zero-score call still takes the pending level: 550 − 230 = 320, level 3, two ability
        // points, next threshold 280.
        p.PlusScore(0);
        Assert.Equal((3, 320, 2, 280), (p.level.Value, p.score.Value, p.ability.Value, p.scoreNextLevel));
    }

    [Fact]
    public void ShelterFlags()
    {
        G.Fresh();
        var p = Core.pis;
        // Shelter flags map the three known names onto sheltersOpened in order. Unknown names are
        // ignored on write and read back as false.
        Assert.False(p.GetDictionaryShelters("shelter236"));
        foreach (var s in new[] { "shelter236", "shelter334", "shelter489" })
            p.SetDictionaryShelters(s, true);
        p.SetDictionaryShelters("shelter236", false);
        p.SetDictionaryShelters("elsewhere", true);
        // shelter236 was set and then cleared, so only the second and third slots stay true.
        Assert.Equal(new[] { false, true, true }, p.sheltersOpened);
        Assert.False(p.GetDictionaryShelters("shelter236"));
        Assert.True(p.GetDictionaryShelters("shelter489"));
        Assert.False(p.GetDictionaryShelters("elsewhere"));
    }

    [Fact]
    public void SaveRoundTripWithPasswordOrNewGame()
    {
        G.Fresh();
        Core.pis.coins = new SafeInt(7);
        Core.pis.SetDictionaryShelters("shelter236", true);
        // Item 8 is given with count 3 and weaponDawnAbility at level 2, so both show up in the
        // loaded state.
        G.Give(8).count = 3;
        Core.pis.weaponDawnAbility.curent = 2;
        // Saving under key "k" with password "pw" writes to PlayerPrefs. The stored string must
        // not contain the field name "coins" as readable text.
        new JsonCore.JsonController("k", "pw").Save(new GameState());
        Assert.DoesNotContain("coins", PlayerPrefs.GetString("k"));
        var s = new JsonCore.JsonController("k", "pw").Load().playerStatic;
        // Loading restores the coins, the default scene "Store", the weapon-wear level at
        // abilities index 9, and the item count.
        Assert.Equal((7, "Store", 2, 3), (s.coins, s.scene, s.abilities[9], s.items.Single(i => i.index == 8).count));
        Assert.Equal(new[] { true }, s.sheltersOpened);
        // Loading with the wrong password must throw a CryptographicException rather than return
        // data.
        Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => new JsonCore.JsonController("k", "wrong").Load());
        // A key that was never saved loads a new game: 0 coins, level 1, scene "Store", no items.
        var n = new JsonCore.JsonController("none", "pw").Load().playerStatic;
        Assert.Equal((0, 1, "Store"), (n.coins, n.level, n.scene));
        Assert.Empty(n.items);
    }

    [Fact]
    public void GameStateCompareData()
    {
        var now = DateTime.Now;
        // CompareData takes both moments as strings and is true only when the first is later.
        // Equal or earlier moments give false.
        Assert.True(GameState.CompareData(now.AddMinutes(1).ToString(), now.ToString()));
        Assert.False(GameState.CompareData(now.ToString(), now.ToString()));
        Assert.False(GameState.CompareData(now.AddDays(-1).ToString(), now.ToString()));
    }

    [Fact]
    public void FastItemEquality()
    {
        var a = new FastItem(8, 2, 3, 100, 0);
        // A clone equals its source and has the same hash code. A clone with a new id does not, so
        // the id takes part in equality.
        Assert.Equal(a, a.Clone());
        Assert.Equal(a.GetHashCode(), a.Clone().GetHashCode());
        Assert.NotEqual(a, a.CloneWithOtherId());
        // Changing the first, third or fourth constructor argument also breaks equality.
        Assert.NotEqual(a, new FastItem(8, 2, 4, 100, 0));
        Assert.NotEqual(a, new FastItem(8, 2, 3, 99, 0));
        Assert.NotEqual(a, new FastItem(9, 2, 3, 100, 0));
        Assert.False(a.Equals(null));
        // FastItem.none equals a default FastItem and resolves to no item.
        Assert.Equal(FastItem.none, new FastItem());
        Assert.Null(FastItem.none.GetItem());
    }

    [Fact]
    public void InventoryWeightAndCombine()
    {
        G.Fresh();
        var inv = Core.pis.inventory;
        // The starting carry limit is 20.
        Assert.Equal(20f, inv.maxWeigth);
        Assert.True(inv.AddItem(new FastItem(8, 2, 10, 100)));
        // A second item 8 merges into the first stack, giving 12. Passing false keeps the next one
        // as a separate stack of 1, and the two item 20 entries stay apart as well.
        Assert.True(inv.AddItem(new FastItem(8, 2, 2, 100)));
        Assert.True(inv.AddItem(new FastItem(8, 2, 1, 100), false));
        Assert.True(inv.AddItem(new FastItem(20, 1)));
        Assert.True(inv.AddItem(new FastItem(20, 1)));
        Assert.Equal(new[] { 12, 1, 1, 1 }, inv.items.Select(i => i.count));
        // The four stacks weigh 7.1 in total, checked to three decimals.
        Assert.Equal(7.1f, inv.Weigth(), 3);
        // Three of item 28 would go over the limit, so the add is refused and the list is left
        // unchanged; two still fit.
        Assert.False(inv.AddItem(new FastItem(28, 1, 3, 100)));
        Assert.Equal(4, inv.items.Count);
        Assert.True(inv.AddItem(new FastItem(28, 1, 2, 100)));
        // Deleting needs a match for the stored entry. A new FastItem(28, 1) does not match the
        // (28, 1, 2, 100) entry, but passing that stored entry itself succeeds.
        Assert.False(inv.DeleteItem(new FastItem(28, 1)));
        Assert.True(inv.DeleteItem(inv.items[4]));
    }

    [Fact]
    public void LootAndGiftWeightedDraws()
    {
        G.Fresh();
        // The weight-0 entry must never drop. Item 8 has maxCount 2, so three draws yield one
        // stack of 2.
        List<FastItemGenerate> Table() => new List<FastItemGenerate>
        {
            new FastItemGenerate { index = 0, probability = 0, maxCount = 5 },
            new FastItemGenerate { index = 8, probability = 40, maxCount = 2 },
        };
        var box = new GameObject("Box");
        box.AddComponent<FastItemGenerateConfig>().items = Table();
        var loot = box.AddComponent<ObjectInventory>();
        // Three draws, and coins fixed at 5, which appear as item 61 with count 5.
        loot.count = new BaseInventory.Count(3, 3);
        loot.coinsRnd = new BaseInventory.Count(5, 5);
        G.Do("wait 0.02");
        loot.GenerateItems();
        Assert.Equal(new[] { (8, 2), (61, 5) }, loot.items.Select(i => (i.index, i.count)));
        // A second generation gives coins only, so item 8 does not come back for this box.
        loot.GenerateItems();
        Assert.Equal(new[] { (61, 5) }, loot.items.Select(i => (i.index, i.count)));
        // With two equal weights of 1 and twenty draws, the last entry must still be reachable.
        box.GetComponent<FastItemGenerateConfig>().items = new List<FastItemGenerate> { new FastItemGenerate { index = 0, probability = 1, maxCount = 20 }, new FastItemGenerate { index = 8, probability = 1, maxCount = 20 } };
        loot.count = new BaseInventory.Count(20, 20);
        loot.GenerateItems();
        Assert.Contains(loot.items, i => i.index == 8); // a last entry of weight 1 drops too
        var tv = G.One<WatchTV>();
        tv.GetComponent<FastItemGenerateConfig>().items = Table();
        tv.count = new Count(3, 3);
        // WatchTV draws from the same table: the first call gives item 8 × 2 and the second gives
        // nothing.
        Assert.Equal(new[] { (8, 2) }, tv.GetItems().Select(i => (i.index, i.count)));
        Assert.Empty(tv.GetItems());
    }

    [Fact]
    public void JoystickPressDownUpAndKeyboardFallback()
    {
        G.Reset();
        // A touch press reads as held and gives one press-down. Reading the press-down then clears
        // the held state as well.
        JoystickManager.SetAxis("Use", true);
        Assert.True(JoystickManager.GetPress("Use"));
        Assert.False(JoystickManager.GetPressUp("Use"));
        Assert.True(JoystickManager.GetPressDown("Use"));
        Assert.False(JoystickManager.GetPressDown("Use"));
        Assert.False(JoystickManager.GetPress("Use"));
        // The touch release is one up event; a button in press-up mode pulses its axis on release.
        JoystickManager.SetAxis("Use", false);
        // Releasing gives exactly one press-up.
        Assert.True(JoystickManager.GetPressUp("Use"));
        Assert.False(JoystickManager.GetPressUp("Use"));
        var up = new GameObject("Up").AddComponent<ButtonArea>();
        up.axis = "Use";
        up.typeButton = ButtonArea.TypeButton.pressUp;
        // A frame passes before the pointer-up event is sent, and the pointer-up then shows as a
        // press-down on the axis.
        Engine.Frame();
        up.GetComponent<EventTrigger>().OnPointerUp(new PointerEventData(null));
        Assert.True(JoystickManager.GetPressDown("Use"));
        // The keyboard button gives press-down and held on the first frame, no press-down on the
        // next, and press-up after release.
        Input.SetButton("Use", true);
        Engine.Frame();
        Assert.True(JoystickManager.GetPressDown("Use") && JoystickManager.GetPress("Use"));
        Engine.Frame();
        Assert.False(JoystickManager.GetPressDown("Use"));
        Input.SetButton("Use", false);
        Engine.Frame();
        Assert.True(JoystickManager.GetPressUp("Use"));
        // A touch axis set with true takes priority over the keyboard value 1. After ResetAxis the
        // keyboard's (1, 0) shows through, while Attack stays zero.
        JoystickManager.SetAxis("Move", new Vector2(0.5f, 0), true);
        Input.SetAxis("MoveHorizontal", 1);
        Input.SetAxis("AttackHorizontal", 1);
        Assert.Equal(new Vector2(0.5f, 0), JoystickManager.GetAxis("Move"));
        JoystickManager.ResetAxis();
        Assert.Equal(new Vector2(1, 0), JoystickManager.GetAxis("Move"));
        Assert.Equal(Vector2.zero, JoystickManager.GetAxis("Attack"));
    }

    [Fact]
    public void LeafHallsOnlyToNeighbourWithoutOneAndDoorsOnBoth()
    {
        // a sits at the origin, right and up lie 15 units away on one axis each, and diagonal lies
        // 15 units away on both.
        var a = new Leaf(5, 7, new Point(0, 0));
        var right = new Leaf(6, 5, new Point(15, 0));
        var up = new Leaf(5, 5, new Point(0, 15));
        var diagonal = new Leaf(5, 5, new Point(15, 15));
        // Of the four, including a itself, only right and up get a hall.
        foreach (var other in new[] { a, right, up, diagonal })
            a.CreateHall(other, Direction.Left);
        a.completed = true;
        // Once a is marked completed, right adds no hall back to it.
        right.CreateHall(a, Direction.Left);
        Assert.Equal(2, a.halls.Count);
        Assert.Empty(right.halls);
        var h = a.halls[0];
        // The first hall runs from 5 to 10 with top 2 and bottom 1 and faces Right, even though
        // Left was passed in.
        Assert.Equal((5, 2, 10, 1, Direction.Right), (h.left, h.top, h.right, h.bottom, h.direction));
        Assert.True(h.TrueRectangle());
        // Each hall has a door point on both leaves, at (4,2) with (15,2) and at (2,6) with
        // (2,15). Neighbouring points and the diagonal leaf have none.
        Assert.True(a.IsStartHall(new Point(4, 2)) && right.IsStartHall(new Point(15, 2)));
        Assert.True(a.IsStartHall(new Point(2, 6)) && up.IsStartHall(new Point(2, 15)));
        Assert.False(a.IsStartHall(new Point(4, 3)));
        Assert.False(diagonal.IsStartHall(new Point(15, 15)));
    }

    [Fact]
    public void AdResultBranches()
    {
        G.Fresh();
        int gifts = 0;
        var e = new UnityEvent();
        e.AddListener(() => gifts++);
        // Only a Finished ad pays the reward. Skipped and Failed pay nothing.
        foreach (var (result, want) in new[] { (ShowResult.Skipped, 0), (ShowResult.Failed, 0), (ShowResult.Finished, 1) })
        {
            Advertisement.NextResult = result;
            ADSManager.instance.ClickRevardVideo(e);
            // The reward is never paid during the click; it arrives only after time passes.
            Assert.Equal(0, gifts);
            G.Do("wait 0.1");
            Assert.Equal(want, gifts);
        }
        // A second ADSManager removes itself after a frame, and Unity's overloaded == then reports
        // the destroyed object as null.
        var copy = new GameObject("ADS").AddComponent<ADSManager>();
        G.Do("wait 0.02");
        Assert.True(copy == null);
    }
}
