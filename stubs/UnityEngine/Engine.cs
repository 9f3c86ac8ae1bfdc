// Stand-in for the Unity engine: the host's frame loop, object registry, coroutines, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public sealed class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class Coroutine
{
    internal MonoBehaviour owner; internal readonly Stack<IEnumerator> stack = new();
    internal double wake;
    internal Coroutine wait;
    internal bool done;
    internal int frame;
}

public static partial class Engine
{
    public const float Step = 0.02f;
    internal static readonly List<GameObject> all = new();
    internal static readonly List<Coroutine> routines = new();
    internal static readonly List<(double at, Object o)> doomed = new();
    internal static int building;
    static bool inFrame, loading;
    const double Eps = 1e-5;

    static partial void PhysicsStep();

    public static IEnumerable<GameObject> Live => all.Where(g => !g.asset && !g.destroyed).ToList();

    public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

    public static void Build(Action build)
    {
        building++;
        try { build(); }
        catch (Exception e) { Debug.LogException(e); }
        finally { building--; }
        if (building > 0) return;
        foreach (var g in all.ToArray())
            if (!g.asset && !g.destroyed) foreach (var c in g.components.ToArray()) c.Sync();
        Idle();
    }

    public static void Run(float seconds) { for (int n = (int)Math.Ceiling(seconds / Step - 1e-3); n > 0; n--) Frame(); }

    /// <summary>
    /// Each frame moves time on by exactly Step and runs FixedUpdate and the physics step once. In
    /// Unity the frame time varies, and FixedUpdate may run zero, one or several times a frame.
    /// </summary>
    public static void Frame()
    {
        if (inFrame) return;
        inFrame = true;
        try
        {
            Time.frameCount++;
            Time.now += Step;
            Input.BeginFrame();
            var comps = new List<Component>();
            foreach (var g in all) if (g.live) comps.AddRange(g.components);
            foreach (var c in comps)
                if (!c.started && c.onEnabled && c is MonoBehaviour m)
                {
                    m.started = true;
                    if (Send(m, "Start") is IEnumerator e) m.StartCoroutine(e);
                }
            Each(comps, "FixedUpdate");
            Hooks(comps, c => c.EngineFixedUpdate());
            try { PhysicsStep(); } catch (Exception e) { Debug.LogException(e); }
            Each(comps, "Update");
            Hooks(comps, c => c.EngineUpdate());
            RunRoutines();
            Each(comps, "LateUpdate");
            for (int i = 0; i < doomed.Count; i++)
                if (doomed[i].at <= Time.now + Eps) { var o = doomed[i].o; doomed.RemoveAt(i--); DestroyNow(o); }
            all.RemoveAll(g => g.destroyed);
        }
        finally { inFrame = false; }
        Idle();
    }

    static void Each(List<Component> comps, string message) { foreach (var c in comps) if (c.started && c.onEnabled && !c.destroyed) Send(c, message); }

    static void Hooks(List<Component> comps, Action<Component> hook)
    {
        foreach (var c in comps)
            if (!c.destroyed && c.gameObject.live && c.Enabled)
                try { hook(c); } catch (Exception e) { Debug.LogException(e); }
    }

    public static void Reset()
    {
        foreach (var g in all.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
        all.Clear(); routines.Clear(); doomed.Clear(); Resources.assets.Clear(); Input.Clear();
        building = 0; inFrame = loading = false;
        SceneManager.pending = null; SceneManager.active = default;
        Time.now = 0; Time.frameCount = 0;
        Application.path = null; PlayerPrefs.data = null;
    }

    internal static void Idle()
    {
        if (inFrame || building > 0 || loading) return;
        loading = true;
        try
        {
            while (SceneManager.pending != null)
            {
                var name = SceneManager.pending;
                SceneManager.pending = null;
                foreach (var g in all.ToArray())
                    if (!g.asset && !g.destroyed && !g.kept && g.transform.parent == null) DestroyNow(g);
                all.RemoveAll(g => g.destroyed);
                SceneManager.active = new Scene { name = name };
                if (SceneManager.builders.TryGetValue(name, out var b)) Build(b);
                else Debug.LogError("Scene '" + name + "' is not registered");
            }
        }
        finally { loading = false; }
    }

    static readonly Dictionary<(Type, string), (MethodInfo m, int n)> methods = new();

    internal static object Send(Component c, string name, object arg = null)
    {
        if (!(c is MonoBehaviour)) return null;
        var t = c.GetType();
        if (!methods.TryGetValue((t, name), out var mi))
        {
            for (var x = t; x != typeof(MonoBehaviour) && mi.m == null; x = x.BaseType)
                mi.m = x.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(k => k.Name == name && k.GetParameters().Length <= 1 && !k.IsGenericMethodDefinition);
            mi.n = mi.m?.GetParameters().Length ?? 0;
            methods[(t, name)] = mi;
        }
        if (mi.m == null) return null;
        try { return mi.m.Invoke(c, mi.n == 0 ? null : new[] { arg }); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        catch (Exception e) { Debug.LogException(e); }
        return null;
    }

    internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
    {
        if (e == null) return null;
        if (!owner.gameObject.live) { Debug.LogError("Coroutine couldn't be started: '" + owner.name + "' is inactive"); return null; }
        var c = new Coroutine { owner = owner };
        c.stack.Push(e);
        routines.Add(c);
        Advance(c);
        return c;
    }

    static void Advance(Coroutine c)
    {
        c.frame = Time.frameCount; c.wake = 0; c.wait = null;
        while (!c.done)
        {
            var e = c.stack.Peek();
            bool more;
            try { more = e.MoveNext(); }
            catch (Exception x) { Debug.LogException(x); c.done = true; break; }
            if (!more) { c.stack.Pop(); c.done = c.stack.Count == 0; continue; }
            // Only a nested IEnumerator, WaitForSeconds and a Coroutine are understood here; any
            // other yielded value resumes next frame after Update. Unity resumes
            // WaitForFixedUpdate after physics and WaitForEndOfFrame after rendering.
            if (e.Current is IEnumerator n) { c.stack.Push(n); continue; }
            if (e.Current is WaitForSeconds w) c.wake = Time.now + w.seconds - Eps;
            else if (e.Current is Coroutine o) c.wait = o;
            break;
        }
    }

    static void RunRoutines()
    {
        foreach (var c in routines.ToArray())
        {
            if (c.done) continue;
            if (c.owner.destroyed || !c.owner.gameObject.live) c.done = true;
            else if (c.frame != Time.frameCount && Time.now >= c.wake && (c.wait == null || c.wait.done)) Advance(c);
        }
        routines.RemoveAll(c => c.done);
    }

    internal static void DestroyNow(Object o)
    {
        if (o.destroyed) return;
        // Destroying a Transform destroys its whole GameObject here, whereas Unity refuses to
        // destroy a Transform and logs an error instead.
        if (o is Transform tr) o = tr.gameObject;
        if (o is Component c)
        {
            if (c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            return;
        }
        if (o is GameObject g)
        {
            var list = g.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
            foreach (var x in list)
                foreach (var k in x.components.ToArray())
                    if (k.onEnabled) { k.onEnabled = false; Send(k, "OnDisable"); }
            foreach (var x in list)
            {
                foreach (var k in x.components.ToArray()) { if (k.awoken) Send(k, "OnDestroy"); k.destroyed = true; }
                x.destroyed = true;
            }
            g.transform.Unlink();
            return;
        }
        o.destroyed = true;
    }

    // --- Instantiate: deep clone, references inside the cloned hierarchy point at the clones ---
    static readonly Assembly stubs = typeof(Engine).Assembly;
    static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
    static readonly Dictionary<(Type, bool), FieldInfo[]> fieldCache = new();
    static readonly Type[] bases = { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };

    // Can Unity serialize a value of this type (what Instantiate copies and JsonUtility writes)?
    internal static bool Ser(Type t) =>
        t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
        || (t.IsArray ? t.GetArrayRank() == 1 && Ser(t.GetElementType())
        : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Ser(t.GetGenericArguments()[0])
        : !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
          && (t.Assembly == stubs || t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly));

    // Serialized fields: public or [SerializeField], not [NonSerialized]; for the stand-in's own types any
    // field of a serializable type (they stand for native engine state). With all: every instance field.
    internal static FieldInfo[] Fields(Type t, bool all)
    {
        if (fieldCache.TryGetValue((t, all), out var r)) return r;
        var l = new List<FieldInfo>();
        // Through Ser, arrays of arrays and lists of lists count as serialized and get copied,
        // whereas Unity's serializer skips such nested containers.
        for (var x = t; x != null && !bases.Contains(x); x = x.BaseType)
            l.InsertRange(0, x.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => all || !f.IsDefined(typeof(NonSerializedAttribute), false) && Ser(f.FieldType)
                    && (x.Assembly == stubs || !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))));
        return fieldCache[(t, all)] = l.ToArray();
    }

    static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);

    static object Copy(object v, Dictionary<object, object> map)
    {
        if (v == null || Plain(v.GetType())) return v;
        if (v is Object u) return map.TryGetValue(u, out var m) ? m : u;
        // The map keeps shared references shared. Unity serializes plain class fields inline, so
        // two fields pointing at one object become two separate copies after Instantiate.
        if (map.TryGetValue(v, out var seen)) return seen;
        if (v is Delegate d)
            return d.GetInvocationList().Aggregate((Delegate)null, (r, x) => Delegate.Combine(r,
                x.Target is Object o && map.TryGetValue(o, out var to) ? Delegate.CreateDelegate(x.GetType(), to, x.Method) : x));
        var t = v.GetType();
        if (v is Array a && a.Rank == 1)
        {
            var n = (Array)a.Clone();
            map[v] = n;
            for (int i = 0; i < n.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
            return n;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var n = (IList)Activator.CreateInstance(t);
            map[v] = n;
            foreach (var x in (IList)v) n.Add(Copy(x, map));
            return n;
        }
        if (!t.IsValueType && !Ser(t)) return v;
        // Nested serializable objects are cloned with every instance field, private and
        // [NonSerialized] ones included, whereas Unity's Instantiate copies only their serialized
        // fields.
        var deep = Fields(t, true).Where(f => !Plain(f.FieldType)).ToArray();
        if (t.IsValueType && deep.Length == 0) return v;
        var c = memberwise.Invoke(v, null);
        if (!t.IsValueType) map[v] = c;
        foreach (var f in deep) f.SetValue(c, Copy(f.GetValue(v), map));
        return c;
    }

    static void CopyFields(object from, object to, Dictionary<object, object> map)
    {
        foreach (var f in Fields(from.GetType(), false)) f.SetValue(to, Copy(f.GetValue(from), map));
    }

    static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
    {
        var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, isStatic = src.isStatic, _active = src._active };
        map[src] = g;
        var st = src.transform;
        if (st.GetType() != typeof(Transform)) g.AddComponent(st.GetType());
        var gt = g.transform;
        gt.lp = st.lp; gt.lr = st.lr; gt.ls = st.ls;
        map[st] = gt;
        pairs.Add((st, gt));
        foreach (var c in src.components.Skip(1))
        {
            var n = (Component)Activator.CreateInstance(c.GetType(), true);
            if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
            g.Attach(n);
            map[c] = n;
            pairs.Add((c, n));
        }
        foreach (var ch in st.children) CloneTree(ch.gameObject, map, pairs).transform.Link(gt);
        return g;
    }

    internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
    {
        if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var src = original as GameObject ?? (original as Component)?.gameObject;
        if (src == null)
        {
            var o = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, map[original] = o, map);
            o.name = original.name + "(Clone)";
            return o;
        }
        GameObject root;
        building++;
        try
        {
            var pairs = new List<(Component, Component)>();
            root = CloneTree(src, map, pairs);
            foreach (var (a, b) in pairs) CopyFields(a, b, map);
            root.name = src.name + "(Clone)";
            var t = root.transform;
            if (pos != null) { t.SetParent(parent, false); t.position = pos.Value; t.rotation = rot.Value; }
            else if (parent != null && !worldStays) t.SetParent(parent, false);
            else { t.lp = src.transform.position; t.lr = src.transform.rotation; t.SetParent(parent, true); }
        }
        finally { building--; }
        root.Refresh();
        if (building == 0) Idle();
        return (Object)map[original];
    }
}
