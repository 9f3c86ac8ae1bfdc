// Stand-in for the Unity engine: physics as world-space boxes (colliders, raycasts, triggers, rigidbody moves).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    /// <summary>
    /// Carries only the collider; Unity's hit also reports point, normal and distance.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        // The rigidbody's transform when the collider has one.
        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public Bounds bounds => World();
        internal abstract Bounds World();

        // The world AABB of a local box (center, half size) under this transform.
        protected Bounds Box(Vector3 center, Vector3 half)
        {
            var t = transform;
            var s = t.lossyScale;
            half = new Vector3(Mathf.Abs(half.x * s.x), Mathf.Abs(half.y * s.y), Mathf.Abs(half.z * s.z));
            Vector3 a = t.rotation * Vector3.right, b = t.rotation * Vector3.up, c = t.rotation * Vector3.forward;
            var e = new Vector3(Mathf.Abs(a.x) * half.x + Mathf.Abs(b.x) * half.y + Mathf.Abs(c.x) * half.z,
                Mathf.Abs(a.y) * half.x + Mathf.Abs(b.y) * half.y + Mathf.Abs(c.y) * half.z,
                Mathf.Abs(a.z) * half.x + Mathf.Abs(b.z) * half.y + Mathf.Abs(c.z) * half.z);
            return new Bounds(t.TransformPoint(center), e * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds World() => Box(center, size * 0.5f);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// Spheres and capsules count as the boxes around them, so their corners hit, unlike
        /// Unity's exact shapes.
        /// </summary>
        internal override Bounds World() => Box(Vector3.zero, Vector3.one * radius);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        internal override Bounds World() => Box(center, new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius));
    }

    // Each fixed step a body that is not kinematic moves by its velocity; with gravity it stays on the floor (y = 0).
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (var go in Engine.Live)
                if (go.activeInHierarchy)
                    foreach (var c in go.GetComponents<Collider>()) if (c.enabled) list.Add(c);
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return SphereCast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
        }

        // The nearest box along the ray (boxes grown by radius), skipping layer 2 and any collider that holds the origin;
        // one the sphere already touches at the origin is hit at 0 when it lies ahead.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            var d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            if (d == Vector3.zero) return false;
            foreach (var c in Colliders())
            {
                int layer = c.gameObject.layer;
                // Layer 2 is skipped even when the mask includes it; Unity skips it only through
                // the default mask.
                if (layer == 2 || (layerMask & (1 << layer)) == 0) continue;
                var w = c.World();
                var b = new Bounds(w.center, w.size + Vector3.one * (radius * 2f));
                if (w.Contains(origin) || !Slab(b, origin, d, out float dist) || dist > best) continue;
                // Unity's cast misses colliders the sphere overlaps at its start; this stub hits
                // such ones at 0.
                if (dist == 0f && Vector3.Dot(w.center - origin, d) <= 0f) continue;
                best = dist;
                found = true;
                hitInfo = new RaycastHit { collider = c };
            }
            return found;
        }

        static bool Slab(Bounds b, Vector3 o, Vector3 d, out float t0)
        {
            t0 = 0f;
            float t1 = float.MaxValue;
            Vector3 lo = b.min, hi = b.max;
            float[] min = { lo.x, lo.y, lo.z }, max = { hi.x, hi.y, hi.z }, oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(dd[i]) < 1e-8f) { if (oo[i] < min[i] || oo[i] > max[i]) return false; continue; }
                float a = (min[i] - oo[i]) / dd[i], c = (max[i] - oo[i]) / dd[i];
                if (a > c) (a, c) = (c, a);
                if (a > t0) t0 = a;
                t1 = Mathf.Min(t1, c);
                if (t0 > t1) return false;
            }
            return true;
        }

        class PairEq : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y) => ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
        }

        // Trigger pairs (either collider isTrigger) overlapping at the last step.
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairEq());

        internal static void Step()
        {
            foreach (var go in Engine.Live)
                if (go.activeInHierarchy)
                    foreach (var r in go.GetComponents<Rigidbody>())
                    {
                        if (r.isKinematic) continue;
                        Vector3 p = r.transform.position, v = r.velocity;
                        // Unity instead accelerates such a body downward until something stops it.
                        if (r.useGravity) { v.y = 0f; p.y = 0f; }
                        // Solid colliders never stop a body here; Unity would resolve the contact.
                        r.transform.position = p + v * Time.deltaTime;
                    }
            var cs = Colliders();
            var boxes = cs.ConvertAll(c => c.World());
            var now = new HashSet<(Collider, Collider)>(new PairEq());
            for (int i = 0; i < cs.Count; i++)
                if (cs[i].isTrigger)
                    for (int j = 0; j < cs.Count; j++)
                    {
                        if (j == i || j < i && cs[j].isTrigger || !boxes[i].Intersects(boxes[j])) continue;
                        Collider a = cs[Math.Min(i, j)], b = cs[Math.Max(i, j)];
                        // No rigidbody is needed on either side; Unity sends trigger messages only
                        // when one of the pair has one.
                        if (a.gameObject == b.gameObject || a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                        now.Add((a, b));
                    }
            foreach (var p in now)
                if (!touching.Contains(p)) Pair(p, "OnTriggerEnter");
            // A pair that ends because a collider went away (destroyed, disabled, inactive) sends no exit.
            foreach (var p in touching)
                if (!now.Contains(p) && Alive(p.Item1) && Alive(p.Item2)) Pair(p, "OnTriggerExit");
            touching = now;
        }

        static bool Alive(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        static void Pair((Collider a, Collider b) p, string msg)
        {
            Tell(p.a, p.b, msg);
            Tell(p.b, p.a, msg);
        }

        // The collider's object, and its rigidbody's object when that is another one.
        static void Tell(Collider self, Collider other, string msg)
        {
            if (self == null) return;
            self.gameObject.SendMessage(msg, other);
            var r = self.attachedRigidbody;
            if (r != null && r.gameObject != self.gameObject) r.gameObject.SendMessage(msg, other);
        }
    }

    public static partial class Engine
    {
        static partial void PhysicsStep() { Physics.Step(); }
    }
}
