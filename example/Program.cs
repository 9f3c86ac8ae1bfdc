// The start: registers the scenes and prefabs, loads "Start", runs the frame loop on input lines and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// touch is the last pointer position and persists between commands. A touch line without
    /// coordinates reuses it, and click sends it too.
    /// </summary>
    static Vector2 touch;
    /// <summary>
    /// heard holds the names of clips played since the last show; the AudioSource.played handler
    /// fills it and Show empties it.
    /// </summary>
    static readonly List<string> heard = new List<string>();

    public static void Main(string[] args)
    {
        NetworkTime.Start();
        // The handler is attached before Setup, so sounds played while "Start" loads are also
        // recorded.
        AudioSource.played += (s, c) => heard.Add(c.name);
        Setup();
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        // The loop ends at the end of input or when Run returns false on "quit"; all work happens
        // in Run.
        while ((line = input.ReadLine()) != null && Run(line))
        {
        }
        // The quit calls go over a copied list, so objects a handler creates or destroys don't
        // disturb the loop.
        foreach (var go in Engine.Live.ToList())
            Call(go, "OnApplicationQuit");
        NetworkTime.Stop();
    }

    // What the engine does as the game starts: the prefabs and scene builders, then "Start" loaded.
    public static void Setup()
    {
        Engine.Build(() =>
        {
            // RegisterPlayer fills Hud.slot and Hud.healthBar, which Canvas reads later.
            Hud.RegisterPlayer();
            Prefabs.Register();
        });
        Scenes.Register();
        Bunker.Register();
        SceneManager.LoadScene("Start");
    }

    // One input line: its command (an error is printed after "! "), then one frame; false on quit.
    public static bool Run(string line)
    {
        // "#" starts a comment at the line's start or after a space; inside a path it numbers a name ("Slot#1").
        int hash = line.StartsWith("#") ? 0 : line.IndexOf(" #");
        // RemoveEmptyEntries folds repeated spaces. For example, "click  A  # note" cuts at " #"
        // and becomes ["click", "A"].
        var a = (hash >= 0 ? line.Substring(0, hash) : line).Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank or comment-only line runs no command and no frame.
        if (a.Length == 0)
            return true;
        Console.WriteLine("> " + string.Join(" ", a));
        if (a[0] == "quit")
            return false;
        try
        {
            // A failing command prints its message, but the frame below still runs.
            Command(a);
        }
        catch (Exception e)
        {
            Console.WriteLine("! " + e.Message);
        }
        // A frame follows every other command, "quit" excepted, which returns before it, so even
        // "show" advances the game by one frame after printing.
        Engine.Frame();
        return true;
    }

    /// <summary>
    /// Invariant culture keeps "0.5" readable whatever the machine's locale is.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Command(string[] a)
    {
        switch (a[0])
        {
            case "wait":
                Engine.Run(F(a[1]));
                break;
            case "touch":
                var trigger = Find(a[1]).GetComponent<EventTrigger>();
                // The position changes only when both x and y are given, as in "touch
                // Canvas/HUD/Joystick down 200 200". Any phase other than down or drag counts as a
                // release.
                if (a.Length > 4)
                    touch = new Vector2(F(a[3]), F(a[4]));
                var data = new PointerEventData(EventSystem.current) { position = touch };
                if (a[2] == "down")
                    trigger.OnPointerDown(data);
                else if (a[2] == "drag")
                    trigger.OnDrag(data);
                else
                {
                    // A release over the pressed object is also a click, as in Unity.
                    trigger.OnPointerUp(data);
                    trigger.OnPointerClick(data);
                }
                break;
            case "click":
                var go = Find(a[1]);
                // An inactive object is still clicked, after the warning; every click handler on
                // it gets the event.
                if (!go.activeInHierarchy)
                    Console.WriteLine("! " + a[1] + " is not shown");
                foreach (var h in go.GetComponents<IPointerClickHandler>())
                    h.OnPointerClick(new PointerEventData(EventSystem.current) { position = touch });
                break;
            case "type":
                var field = Find(a[1]).GetComponent<InputField>();
                if (field.readOnly)
                {
                    Console.WriteLine("! " + a[1] + " is read-only");
                    break;
                }
                // The remaining words are joined with single spaces, and onEndEdit fires as if the
                // edit had just finished.
                field.text = string.Join(" ", a.Skip(2));
                field.onEndEdit.Invoke(field.text);
                break;
            case "key":
                // Any word other than "down" releases the button.
                Input.SetButton(a[1], a[2] == "down");
                break;
            case "axis":
                // The prefix names the axis pair: "axis Move 1 0" sets MoveHorizontal to 1 and
                // MoveVertical to 0.
                Input.SetAxis(a[1] + "Horizontal", F(a[2]));
                Input.SetAxis(a[1] + "Vertical", F(a[3]));
                break;
            case "tap":
                Call(Find(a[1]), "OnMouseDown");
                break;
            case "show":
                Show();
                break;
            case "seed":
                // The same seed makes the same random floors and fights (runs are otherwise random).
                UnityEngine.Random.InitState(int.Parse(a[1]));
                break;
            default:
                Console.WriteLine("! unknown command " + a[0]);
                break;
        }
    }

    // Sends a message to every behaviour of the object, private methods included (as the engine does).
    static void Call(GameObject go, string method)
    {
        // Each class level from the behaviour's own type up to MonoBehaviour is searched on its
        // own through DeclaredOnly. Only parameterless methods match, and break stops at the first
        // one found, so a method declared on both a type and its base runs once, from the most
        // derived type.
        foreach (var mb in go.GetComponents<MonoBehaviour>())
            for (var t = mb.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                var m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    m.Invoke(mb, null);
                    break;
                }
            }
    }

    static IEnumerable<Transform> Children(Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
            yield return t.GetChild(i);
    }

    // A hierarchy path of names among the live roots, active or not; "Name#2" is the third of that name.
    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        // The first name is matched whole against the live roots, so a root name can't take a
        // #index.
        var t = Engine.Live.Select(g => g.transform).FirstOrDefault(r => r.parent == null && r.name == names[0]);
        for (int i = 1; i < names.Length && t != null; i++)
        {
            var n = names[i].Split('#');
            // "Slot#2" skips two children named Slot and returns the third. Inactive children
            // count too, which keeps the index in step with ShowUi's numbering.
            t = Children(t).Where(c => c.name == n[0]).Skip(n.Length > 1 ? int.Parse(n[1]) : 0).FirstOrDefault();
        }
        if (t == null)
            throw new ArgumentException("no object " + path);
        return t.gameObject;
    }

    /// <summary>
    /// Only x and z are printed, to one decimal, for example "(1.5, -2.0)".
    /// </summary>
    static string P(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", v.x, v.z);

    /// <summary>
    /// Prints at most one decimal, so 2.0 shows as "2" and 2.25 as "2.2" or "2.3" depending on
    /// rounding.
    /// </summary>
    static string N(float f) => f.ToString("0.#", CultureInfo.InvariantCulture);

    static void Show()
    {
        Console.WriteLine("[screen]");
        // Only active root objects with a RectTransform count as screen objects, which covers the
        // canvas.
        foreach (var root in Engine.Live.Where(g => g.transform.parent == null && g.activeSelf && g.GetComponent<RectTransform>() != null))
            ShowUi(root.transform, root.name);
        Console.WriteLine("[world] scene " + SceneManager.GetActiveScene().name + (Camera.main != null ? " camera " + P(Camera.main.transform.position) : ""));
        // The music and every sound started since the last show.
        var music = Core.sound != null ? Core.sound.audioMusic : null;
        if (music != null)
            Console.WriteLine("sound music " + (music.isPlaying ? music.clip.name + " at " + N(music.time) + " s" : "off") + " heard "
                + string.Join(", ", heard.GroupBy(h => h).Select(h => h.Key + (h.Count() > 1 ? " x" + h.Count() : ""))));
        // heard is cleared even when no music line is printed, so those sounds are dropped.
        heard.Clear();
        var p = Core.player;
        if (p != null)
        {
            // The weapon status is cut to a whole percent by the int cast; with no weapon object,
            // "hands" is printed.
            var w = p.weapon != null && p.weapon.weaponObj != null ? p.weapon.weaponObj.item.GetItem().name + " " + (int)p.weapon.weaponObj.item.status + "%" : "hands";
            Console.WriteLine("player " + P(p.transform.position) + " health " + N(Core.pis.health) + " food " + N(Core.pis.food.Value)
                + " water " + N(Core.pis.water.Value) + " state " + p.PlayerStates + " weapon " + w
                + string.Concat(Core.pis.inventory.equipment.Skip(2).Where(a => a.index >= 0).Select(a => " armour " + a.GetItem().name + " " + (int)a.status + "%"))
                + " near " + string.Join(",", p.nearObjects.Where(o => o != null).Select(o => o.name)));
        }
        foreach (var go in Engine.Live.Where(g => g.activeInHierarchy))
        {
            var e = go.GetComponent<Enemy>();
            if (e != null)
                Console.WriteLine("enemy " + e.GetType().Name + " " + P(go.transform.position) + " health " + N(e.health)
                    + " state " + (e.die ? "dead" : e.target != null ? "chase" : "idle")
                    + (e.GetType().GetNestedType("TypeAttack") is Type kind && e._typeAttack != 0 && !e.die ? " " + Enum.GetName(kind, e._typeAttack) : ""));
            if (go.GetComponent<Grenade>() != null)
                Console.WriteLine("grenade " + P(go.transform.position));
            var c = go.GetComponent<ObjectInventory>();
            // Enemies also carry an ObjectInventory, so they are kept out of the container lines.
            if (c != null && e == null)
                Console.WriteLine("container " + go.name + " " + P(go.transform.position) + " items " + c.items.Count);
            var i = go.GetComponent<ContainerItem>();
            if (i != null && i.dropped)
                Console.WriteLine("item " + i.item.GetItem().name + " " + P(go.transform.position));
            var te = go.GetComponent<TutorialEnemy>();
            if (te != null)
                Console.WriteLine("target " + P(go.transform.position) + " health " + N(te.health) + (te.die ? " dead" : ""));
            var m = go.GetComponent<ShelterMap>();
            if (m != null)
                Console.WriteLine("shelter " + m.scene + (m.scene == Core.gameManager.LastScene ? " current" : m.onActive ? " open" : " locked"));
            var tp = go.GetComponent<Teleport>();
            if (tp != null)
                Console.WriteLine("teleport " + P(go.transform.position) + " to " + tp.nameLevel + " door " + (tp.door.GetComponent<Collider>().enabled ? "closed" : "open"));
            var way = go.GetComponent<MoveTo>();
            if (way != null)
                Console.WriteLine("exit " + P(go.transform.position) + " to " + way.nameLevel);
        }
        // A bunker floor: each room (type 0 start, 1 end; on or off; opened; the player's), its halls, doors, enemies, loot; the minimap.
        foreach (var r in Engine.Live.Select(g => g.GetComponent<ProceduralRoom>()).Where(r => r != null))
        {
            // Only doors that are direct children of the room count, inactive ones included. The
            // open count is the number whose collider is disabled.
            var doors = r.GetComponentsInChildren<ProceduralDoor>(true).Where(d => d.transform.parent == r.transform).ToArray();
            Console.WriteLine(r.name + " " + P(r.transform.position) + " size " + r.leaf.width + "x" + r.leaf.height + " type " + r.leaf.roomContainer.indexConfig
                + (r.gameObject.activeSelf ? " on" : " off") + (r.isOpened ? " opened" : "") + (p != null && p.curentRoom == r ? " here" : "")
                + " halls " + string.Join(",", r.leaf.halls.Select(h => h.direction)) + " doors " + doors.Count(d => !d.GetComponent<Collider>().enabled)
                + " open of " + doors.Length + " enemies " + r.enemyOnRoom.Count + " loot " + r.lootObject.Count);
        }
        // The minimap is printed only when a HUD and a procedural floor both exist.
        var map = Core.hud != null ? Core.hud.GetComponentInChildren<MapMenu>(true) : null;
        if (map != null && Core.proceduralGenerate != null)
            Console.WriteLine("minimap " + string.Join(",", map.rooms.Select(r => r.name)) + " marks " + map.containerTile.childCount);
    }

    // Each shown UI object with what it shows: text, bar fill, toggle state, button, input field.
    static void ShowUi(Transform t, string path)
    {
        var s = "";
        var text = t.GetComponent<Text>();
        // Line breaks in a text are printed as spaces so each object stays on one line.
        if (text != null && !string.IsNullOrEmpty(text.text))
            s += " \"" + text.text.Replace("\n", " ") + "\"";
        var img = t.GetComponent<Image>();
        if (img != null && img.sprite != null && img.sprite.name != "")
            s += " icon " + img.sprite.name;
        if (img != null && img.type == Image.Type.Filled)
            s += " fill " + img.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
        Graphic g = img != null ? img : text;
        // The colour comes from the image, or from the text if there is none; white and fully
        // transparent colours are left out.
        if (g != null && g.color != Color.white && g.color.a > 0)
            s += string.Format(CultureInfo.InvariantCulture, " color ({0:0.#}, {1:0.#}, {2:0.#})", g.color.r, g.color.g, g.color.b);
        var toggle = t.GetComponent<Toggle>();
        if (toggle != null)
            s += toggle.isOn ? " [on]" : " [off]";
        if (t.GetComponent<Button>() != null)
            s += " [button]";
        var field = t.GetComponent<InputField>();
        if (field != null)
            s += " [field \"" + field.text + "\"]";
        if (t.GetComponent<EventTrigger>() != null)
            s += " [touch]";
        // An object that shows nothing is not printed, but its children are still visited.
        if (s != "")
            Console.WriteLine(path + s);
        var seen = new Dictionary<string, int>();
        foreach (var c in Children(t))
        {
            // Repeats of a name are numbered over all children, inactive ones too, so the second
            // "Slot" prints as Slot#1, which is the path Find resolves with Skip(1).
            seen[c.name] = seen.TryGetValue(c.name, out var k) ? k + 1 : 0;
            // Only children that are active themselves are descended into, so a hidden panel hides
            // its whole subtree.
            if (c.gameObject.activeSelf)
                ShowUi(c, path + "/" + c.name + (seen[c.name] > 0 ? "#" + seen[c.name] : ""));
        }
    }
}
