// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages, coroutines).
using System.Collections;

namespace UnityEngine;

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    internal bool awoken, onEnabled, started;

    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

    internal virtual bool Enabled => true;

    // Engine hooks for the stand-in's own components, called each frame while active and enabled.
    internal virtual void EngineFixedUpdate() { }
    internal virtual void EngineUpdate() { }

    // Brings Awake/OnEnable/OnDisable up to date with the object's state (deferred inside Engine.Build).
    internal void Sync()
    {
        if (destroyed || Engine.building > 0 && !onEnabled) return;
        bool live = gameObject.live;
        if (live && !awoken)
        {
            awoken = true;
            Engine.Send(this, "Awake");
            live = gameObject.live && !destroyed;
        }
        bool want = live && Enabled;
        if (want == onEnabled) return;
        onEnabled = want;
        Engine.Send(this, want ? "OnEnable" : "OnDisable");
        if (!want && !gameObject.activeH && this is MonoBehaviour m) m.StopAllCoroutines();
    }
}

public class Behaviour : Component
{
    internal bool _enabled = true;
    public bool enabled { get => _enabled; set { if (_enabled == value) return; _enabled = value; Sync(); } }
    public bool isActiveAndEnabled => _enabled && gameObject.activeH;
    internal override bool Enabled => _enabled;
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
    public void StopAllCoroutines() { foreach (var c in Engine.routines) if (c.owner == this) c.done = true; }
}
