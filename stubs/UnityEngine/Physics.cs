// Stand-in for the Unity engine: physics as world-space boxes (colliders, raycasts, triggers, rigidbody moves).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform
        {
            get { var r = rigidbody; return r != null ? r.transform : collider != null ? collider.transform : null; }
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public Bounds bounds => World();

        // A world AABB of a local box (center, half size) under this transform.
        protected Bounds WorldBox(Vector3 center, Vector3 half)
        {
            var t = transform;
            var s = t.lossyScale;
            half = new Vector3(Mathf.Abs(half.x * s.x), Mathf.Abs(half.y * s.y), Mathf.Abs(half.z * s.z));
            Vector3 ax = t.rotation * Vector3.right, ay = t.rotation * Vector3.up, az = t.rotation * Vector3.forward;
            var e = new Vector3(
                Mathf.Abs(ax.x) * half.x + Mathf.Abs(ay.x) * half.y + Mathf.Abs(az.x) * half.z,
                Mathf.Abs(ax.y) * half.x + Mathf.Abs(ay.y) * half.y + Mathf.Abs(az.y) * half.z,
                Mathf.Abs(ax.z) * half.x + Mathf.Abs(ay.z) * half.y + Mathf.Abs(az.z) * half.z);
            return new Bounds(t.TransformPoint(center), e * 2f);
        }

        internal abstract Bounds World();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds World() { return WorldBox(center, size * 0.5f); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds World() { return WorldBox(center, Vector3.one * radius); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Bounds World()
        {
            float l = Mathf.Max(height * 0.5f, radius);
            return WorldBox(center, new Vector3(direction == 0 ? l : radius, direction == 1 ? l : radius, direction == 2 ? l : radius));
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
        internal override Bounds World()
        {
            return sharedMesh == null ? WorldBox(Vector3.zero, Vector3.zero) : WorldBox(sharedMesh.bounds.center, sharedMesh.bounds.extents);
        }
    }

    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1f;
        public RigidbodyConstraints constraints;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange) velocity += mode == ForceMode.Impulse ? force / mass : force;
            else velocity += (mode == ForceMode.Force ? force / mass : force) * Time.fixedDeltaTime;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4, AllLayers = -1, IgnoreRaycastLayer = 4;

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (var go in Engine.Live)
                if (go != null && go.activeInHierarchy)
                    foreach (var c in go.GetComponents<Collider>()) if (c.enabled) list.Add(c);
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SphereCast(origin, 0f, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        // Nearest box along the ray (boxes grown by radius); a box holding the origin is skipped, as is layer 2.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            var dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Colliders())
            {
                int layer = c.gameObject.layer;
                if (layer == 2 || (layerMask & (1 << layer)) == 0) continue;
                if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                var b = c.World();
                b = new Bounds(b.center, b.size + Vector3.one * (radius * 2f));
                if (b.Contains(origin)) continue;
                if (Slab(b, origin, dir, out float dist, out Vector3 n) && dist <= best)
                {
                    best = dist; found = true;
                    hitInfo = new RaycastHit { collider = c, distance = dist, point = origin + dir * dist, normal = n };
                }
            }
            return found;
        }

        static bool Slab(Bounds b, Vector3 o, Vector3 d, out float t0, out Vector3 n)
        {
            t0 = 0f; n = Vector3.zero;
            float t1 = float.MaxValue;
            Vector3 lo = b.min, hi = b.max;
            float[] min = { lo.x, lo.y, lo.z }, max = { hi.x, hi.y, hi.z }, oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(dd[i]) < 1e-8f) { if (oo[i] < min[i] || oo[i] > max[i]) return false; continue; }
                float a = (min[i] - oo[i]) / dd[i], c = (max[i] - oo[i]) / dd[i];
                if (a > c) (a, c) = (c, a);
                if (a > t0) { t0 = a; float s = -Mathf.Sign(dd[i]); n = new Vector3(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0); }
                t1 = Mathf.Min(t1, c);
                if (t0 > t1) return false;
            }
            return true;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var list = new List<Collider>();
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)) continue;
                var w = c.World();
                Vector3 lo = w.min, hi = w.max;
                var q = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
                if ((q - position).sqrMagnitude <= radius * radius) list.Add(c);
            }
            return list.ToArray();
        }

        // Trigger pairs overlapping at the last step.
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairEq());

        class PairEq : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y) => ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var go in Engine.Live)
                if (go != null && go.activeInHierarchy)
                    foreach (var r in go.GetComponents<Rigidbody>())
                    {
                        if (r.isKinematic) continue;
                        var p = r.transform.position;
                        var v = r.velocity;
                        if (r.useGravity) { v.y = 0f; p.y = 0f; }
                        r.transform.position = p + v * dt;
                    }

            var cs = Colliders();
            var boxes = new Bounds[cs.Count];
            for (int i = 0; i < cs.Count; i++) boxes[i] = cs[i].World();
            var now = new HashSet<(Collider, Collider)>(new PairEq());
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject || !boxes[i].Intersects(boxes[j])) continue;
                    var ra = a.attachedRigidbody;
                    if (ra != null && ra == b.attachedRigidbody) continue;
                    now.Add((a, b));
                }
            foreach (var p in now)
                if (!touching.Contains(p)) Pair(p, "OnTriggerEnter");
            foreach (var p in touching)
                if (!now.Contains(p) && Alive(p.Item1) && Alive(p.Item2)) Pair(p, "OnTriggerExit");
            touching = now;
        }

        static bool Alive(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

        static void Pair((Collider a, Collider b) p, string msg)
        {
            Tell(p.a, p.b, msg);
            Tell(p.b, p.a, msg);
        }

        static void Tell(Collider self, Collider other, string msg)
        {
            if (self == null) return;
            MessageCall.Send(self.gameObject, msg, other);
            var r = self.attachedRigidbody;
            if (r != null && r.gameObject != self.gameObject) MessageCall.Send(r.gameObject, msg, other);
        }
    }

    public static partial class Engine
    {
        static partial void PhysicsStep() { Physics.Step(); }
    }

    // Calls a named method on every MonoBehaviour of an object (as SendMessage): with the argument when it takes one.
    internal static class MessageCall
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type t, string name)
        {
            if (cache.TryGetValue((t, name), out var m)) return m;
            for (var k = t; k != null && m == null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (var c in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (c.Name == name && c.GetParameters().Length <= 1) { m = c; break; }
            return cache[(t, name)] = m;
        }

        // arg: one value, or an AnimationEvent (its parameter chosen by the method's parameter type).
        public static void Send(GameObject go, string name, object arg)
        {
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                var m = Find(mb.GetType(), name);
                if (m == null) continue;
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { Pick(arg, ps[0].ParameterType) };
                try { m.Invoke(mb, args); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
            }
        }

        static object Pick(object arg, Type t)
        {
            if (arg is AnimationEvent e && t != typeof(AnimationEvent))
            {
                if (t == typeof(string)) return e.stringParameter;
                if (t == typeof(int)) return e.intParameter;
                if (t == typeof(float)) return e.floatParameter;
                return e.objectReferenceParameter;
            }
            return arg;
        }
    }
}
