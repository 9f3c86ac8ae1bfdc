// Test helper: a fresh game through the start's own builders and input lines, one test at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

public static class G
{
    public static string Data;
    public static StringWriter Out;

    public static string Scene => SceneManager.GetActiveScene().name;

    // Static game state cleared, a save folder of its own (or the last one kept), "Start" loaded and run until the first
    // game scene holds the player.
    public static void Fresh(bool keepSave = false, string until = "Store")
    {
        Reset(keepSave);
        Program.Setup();
        Until(() => Scene == until && (until == "Map" || Core.player != null && Core.hud != null));
    }

    // No scene at all: the engine and the game's static state cleared, a save folder of its own.
    public static void Reset(bool keepSave = false)
    {
        if (!keepSave && Data != null)
            Directory.Delete(Data, true);
        if (!keepSave)
            Directory.CreateDirectory(Data = Path.Combine(Path.GetTempPath(), "h10-" + Guid.NewGuid().ToString("N")));
        Environment.SetEnvironmentVariable("GAME_DATA", Data);
        Console.SetOut(Out = new StringWriter());
        foreach (var f in typeof(Core).GetFields())
            f.SetValue(null, null);
        GameUI.acriveInventory = GameUI.acriveSetting = GameUI.pause = GameUI.isWrong = GameUI.endTutorial = false;
        GameUI.messageBox = null;
        GameManager.sceneObject = ADSManager.isInitialized = false;
        ADSManager.instance = null;
        PurchaseManager.instance = null;
        MapUI.instance = null;
        GridSlotsSystem.curentItem = null;
        PlayerInformationStatic.gameState = null;
        typeof(DefibrillatorMenu).GetField("showAds", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        JoystickManager.ResetAxis();
        Advertisement.NextResult = ShowResult.Finished;
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.Disconnect();
        PhotonNetwork.offlineMode = false;
        Engine.Reset();
        NetworkTime.Start();
    }

    // Runs frames until the condition holds (at most the given seconds of game time).
    public static void Until(Func<bool> done, float seconds = 10)
    {
        for (float t = 0; !done(); t += Engine.Step)
        {
            if (t > seconds)
                Assert.Fail("timed out; log:\n" + Tail());
            Engine.Frame();
        }
    }

    // Input lines as the start reads them: each runs its command, then one frame; a command's error fails the test.
    public static void Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            int before = Out.GetStringBuilder().Length;
            Program.Run(line);
            string said = Out.ToString().Substring(before);
            Assert.False(said.Contains("\n! "), said);
        }
    }

    public static GameObject Find(string path) => Program.Find(path);

    public static bool Shown(string path) => Find(path).activeInHierarchy;

    public static string Text(string path) => Find(path).GetComponent<UnityEngine.UI.Text>().text;

    public static T One<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

    // A catalogue item put into the backpack, as a pickup would.
    public static FastItem Give(int index)
    {
        var item = Core.inventory.allItems[index].GetFastItem();
        Assert.True(Core.pis.inventory.AddItem(item));
        return item;
    }

    // The input path of an object ("Canvas/HUD/Use", "Slot(Clone)#2" for the third of that name).
    public static string PathOf(GameObject go)
    {
        var t = go.transform;
        if (t.parent == null)
            return t.name;
        int k = 0;
        for (int i = 0; i < t.parent.childCount && t.parent.GetChild(i) != t; i++)
            k += t.parent.GetChild(i).name == t.name ? 1 : 0;
        return PathOf(t.parent.gameObject) + "/" + t.name + (k > 0 ? "#" + k : "");
    }

    // Clicks the backpack or container slot that shows this item (after a pause, so it is no double click).
    public static void ClickSlot(FastItem item) =>
        Do("wait 0.5", "click " + PathOf(UnityEngine.Object.FindObjectsOfType<EquipItem>().First(e => e.item == item).gameObject));

    // Walks the player with the keyboard axes until it is within the distance of the point.
    public static void WalkTo(Vector3 to, float within = 1.5f, float seconds = 20)
    {
        for (float t = 0; ; t += Engine.Step)
        {
            var d = to - Core.player.transform.position;
            d.y = 0;
            if (d.magnitude <= within)
                break;
            if (t > seconds)
                Assert.Fail("not reached " + to + " from " + Core.player.transform.position);
            Axis(d.normalized);
        }
        Do("axis Move 0 0");
    }

    // Holds Attack and keeps the nearest living enemy between half the reach and the reach until done.
    public static void Fight(Func<bool> done, float reach = 1.5f, float seconds = 15)
    {
        Do("key Attack down");
        for (float t = 0; !done(); t += Engine.Step)
        {
            if (t > seconds)
                Assert.Fail("fight not done");
            var e = UnityEngine.Object.FindObjectsOfType<Enemy>().Where(x => !x.die)
                .OrderBy(x => (x.transform.position - Core.player.transform.position).magnitude).FirstOrDefault();
            var d = e == null ? Vector3.zero : e.transform.position - Core.player.transform.position;
            Axis(d.magnitude > reach ? d.normalized : d.magnitude < reach / 2 ? -d.normalized : Vector3.zero);
        }
        Do("key Attack up", "axis Move 0 0");
    }

    // One frame with the keyboard move axes held in that direction (x, z).
    public static void Axis(Vector3 d) => Do(FormattableString.Invariant($"axis Move {d.x} {d.z}"));

    // A bunker floor loaded from the running game, the player in its start room.
    public static void Floor(string scene)
    {
        Core.gameManager.GoToScene(scene);
        Until(() => Scene == scene && Core.player != null && Core.hud != null && Core.player.curentRoom != null);
    }

    // Walks from room to neighbouring room (through their halls) into the room.
    public static void WalkToRoom(ProceduralRoom to, float within = 2)
    {
        var rooms = Core.proceduralGenerate.rooms;
        int step = (int)Core.proceduralGenerate.offsetLeafs;
        var back = new Dictionary<ProceduralRoom, ProceduralRoom> { [to] = null };
        var queue = new Queue<ProceduralRoom>(new[] { to });
        while (queue.Count > 0)
        {
            var r = queue.Dequeue();
            foreach (var n in rooms.Where(n => !back.ContainsKey(n)
                && Math.Abs(n.leaf.position.x - r.leaf.position.x) + Math.Abs(n.leaf.position.y - r.leaf.position.y) == step))
            {
                back[n] = r;
                queue.Enqueue(n);
            }
        }
        for (var r = Core.player.curentRoom; r != null; r = back[r])
            WalkTo(r.transform.position, r == to ? within : 2);
    }

    // The room nearest the player, other than the end room, that holds enemies.
    public static ProceduralRoom EnemyRoom() =>
        Core.proceduralGenerate.rooms.Where(r => r.enemyOnRoom.Count > 0 && r.leaf.roomContainer.indexConfig != 1).OrderBy(r => (r.transform.position - Core.player.transform.position).magnitude).First();

    public static string Tail() => string.Join("\n", Out.ToString().Split('\n').TakeLast(40));
}
