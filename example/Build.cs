// Small helpers that make in code what a scene or prefab file would hold: objects, colliders, clips, UI.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Build
{
    static Sprite blank;

    // The blank placeholder sprite every image and item icon uses.
    public static Sprite Blank
    {
        get
        {
            if (blank == null)
                blank = Named("");
            return blank;
        }
    }

    // A blank placeholder sprite named after its role, which `show` prints as the image's icon.
    public static Sprite Named(string name)
    {
        var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    // A placeholder sound: an AudioMix of one silent clip, short unless given seconds.
    public static AudioMix Sound(string name, float seconds = 0.01f)
    {
        return new AudioMix(new[] { AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false) });
    }

    // A scene object (or, under a prefab, part of that prefab) at a local position.
    public static GameObject Obj(string name, Transform parent = null, Vector3 pos = default)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = pos;
        return go;
    }

    // A prefab: an asset object, not live, that Instantiate copies.
    public static GameObject Prefab(string name)
    {
        return Engine.Prefab(name);
    }

    // A UI prefab (RectTransform root).
    public static GameObject UiPrefab(string name)
    {
        var go = Engine.Prefab(name);
        go.AddComponent<RectTransform>();
        return go;
    }

    // A one-second effect prefab that removes itself (blood, hit, shot flash).
    public static ParticleSystem Particle(string name)
    {
        var ps = Engine.Prefab(name).AddComponent<ParticleSystem>();
        var main = ps.main;
        main.duration = 1;
        main.stopAction = ParticleSystemStopAction.Destroy;
        return ps;
    }

    public static T Add<T>(this GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    // A rigidbody: with gravity (the default) it stays on the floor, y = 0.
    public static Rigidbody Body(GameObject go, bool kinematic = false)
    {
        var rb = go.AddComponent<Rigidbody>();
        rb.isKinematic = kinematic;
        return rb;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false, Vector3 center = default)
    {
        var c = go.AddComponent<BoxCollider>();
        c.size = size;
        c.center = center;
        c.isTrigger = trigger;
        return c;
    }

    public static SphereCollider Sphere(GameObject go, float radius, bool trigger = true)
    {
        var c = go.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    public static CapsuleCollider Capsule(GameObject go, float radius = 0.5f, float height = 2f)
    {
        var c = go.AddComponent<CapsuleCollider>();
        c.radius = radius;
        c.height = height;
        c.center = new Vector3(0, height / 2, 0);
        return c;
    }

    // A clip named after the trigger or bool that plays it; events "Name@time" or "Name=int@time", space separated.
    public static AnimationClip Clip(string name, float length, string events = "")
    {
        var clip = new AnimationClip { name = name, length = length };
        foreach (var e in events.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
        {
            var at = e.Split('@');
            var fn = at[0].Split('=');
            var ev = new AnimationEvent { functionName = fn[0], time = float.Parse(at[1], System.Globalization.CultureInfo.InvariantCulture) };
            if (fn.Length > 1)
                ev.intParameter = int.Parse(fn[1]);
            clip.AddEvent(ev);
        }
        return clip;
    }

    public static Animator Anim(GameObject go, params AnimationClip[] clips)
    {
        var anim = go.AddComponent<Animator>();
        anim.clips.AddRange(clips);
        return anim;
    }

    // A UI object (RectTransform) under a canvas or a UI prefab.
    public static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static Text Label(Transform parent, string name, string text = "")
    {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // An image; a filled one shows a bar (fillAmount).
    public static Image Img(Transform parent, string name, bool filled = false)
    {
        var i = Ui(name, parent).AddComponent<Image>();
        i.sprite = Blank;
        if (filled)
            i.type = Image.Type.Filled;
        return i;
    }

    public static Button Btn(Transform parent, string name, UnityAction click)
    {
        var go = Img(parent, name).gameObject;
        var b = go.AddComponent<Button>();
        if (click != null)
            b.onClick.AddListener(click);
        return b;
    }

    // A toggle (tab) with an image; its first child "Mark" ("*") is the selection mark the menus switch.
    public static Toggle Tab(Transform parent, string name, UnityAction<bool> changed = null)
    {
        var go = Img(parent, name).gameObject;
        Label(go.transform, "Mark", "*").gameObject.SetActive(false);
        var t = go.AddComponent<Toggle>();
        if (changed != null)
            t.onValueChanged.AddListener(changed);
        return t;
    }

    public static InputField Field(Transform parent, string name, UnityAction<string> endEdit = null)
    {
        var go = Img(parent, name).gameObject;
        var f = go.AddComponent<InputField>();
        if (endEdit != null)
            f.onEndEdit.AddListener(endEdit);
        return f;
    }

    // A touch area (EventTrigger) with the given behaviour on it.
    public static T Area<T>(Transform parent, string name) where T : Component
    {
        var go = Img(parent, name).gameObject;
        go.AddComponent<EventTrigger>();
        return go.AddComponent<T>();
    }

    public static void On(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> action)
    {
        var entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddListener(action);
        trigger.triggers.Add(entry);
    }
}
