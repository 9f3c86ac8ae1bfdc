// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine-owned thing.
using System.Linq;

namespace UnityEngine;

public class Object
{
    static int lastId;
    internal readonly int id = ++lastId;
    internal bool destroyed;
    string _name = "";

    public virtual string name { get => _name; set => _name = value; }
    public override string ToString() => name + " (" + GetType().Name + ")";
    public override int GetHashCode() => id;
    public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;

    static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Dead(o);

    public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, true, null, null);
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object => (T)Engine.Clone(original, parent, worldPositionStays, null, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => (T)Engine.Clone(original, parent, true, position, rotation);

    public static void Destroy(Object obj, float t = 0f) { if (!Dead(obj)) Engine.doomed.Add((Time.now + t, obj)); }
    /// <summary>
    /// This stub marks any object, child or root; Unity keeps only root objects and their
    /// components across loads, and warns for others.
    /// </summary>
    public static void DontDestroyOnLoad(Object target)
    {
        var g = target as GameObject ?? (target as Component)?.gameObject;
        if (g != null) g.kept = true;
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.all.Where(g => g.live).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().Where(o => !o.destroyed).ToArray();
}
