// Stand-in for the Unity engine: GameObject, a named, tagged, activatable holder of components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool asset, kept, activeH = true, _active = true;
    public Transform transform { get; private set; }
    public string tag = "Untagged";
    public int layer;
    public bool isStatic;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = new Transform();
        Attach(transform);
        Engine.all.Add(this);
        foreach (var t in components) AddComponent(t);
    }

    public GameObject gameObject => this;
    public bool activeSelf => _active;
    public bool activeInHierarchy => activeH;
    internal bool live => activeH && !asset && !destroyed;

    public void SetActive(bool value)
    {
        if (_active == value) return;
        _active = value;
        Refresh();
    }

    // Recomputes activeInHierarchy below this object and sends OnEnable/OnDisable where it changed.
    internal void Refresh()
    {
        var p = transform.parent;
        activeH = _active && (p == null || p.gameObject.activeH);
        foreach (var c in components.ToArray()) c.Sync();
        foreach (var ch in transform.children.ToArray()) ch.gameObject.Refresh();
    }

    internal void MakeAsset()
    {
        asset = true;
        foreach (var ch in transform.children) ch.gameObject.MakeAsset();
    }

    internal void Attach(Component c)
    {
        c.gameObject = this;
        components.Add(c);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (var q in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                if (q != null && !q.IsAbstract && GetComponent(q) == null) AddComponent(q);
        if (typeof(Transform).IsAssignableFrom(type))
        {
            if (type.IsInstanceOfType(transform)) return transform;
            var t = (Transform)Activator.CreateInstance(type);
            t.gameObject = this;
            t.Take(transform);
            components[0] = transform = t;
            return t;
        }
        var c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        c.Sync();
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (var c in components) if (c is T t) return t;
        return default;
    }
    public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    internal IEnumerable<Component> Down(bool all)
    {
        if (!all && !activeH) yield break;
        foreach (var c in components.ToArray()) yield return c;
        foreach (var ch in transform.children.ToArray())
            foreach (var c in ch.gameObject.Down(all)) yield return c;
    }
    public T GetComponentInChildren<T>(bool includeInactive = false) => Down(includeInactive).OfType<T>().FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Down(includeInactive).OfType<T>().ToArray();
    /// <summary>
    /// This searches inactive objects too, unlike Unity, whose GetComponentInParent without
    /// arguments returns only components on active objects.
    /// </summary>
    public T GetComponentInParent<T>() => GetComponent<T>() is T c ? c : transform.parent == null ? default : transform.parent.gameObject.GetComponentInParent<T>();

    public void SendMessage(string methodName, object value = null)
    {
        foreach (var c in components.ToArray()) Engine.Send(c, methodName, value);
    }
}
