// Stand-in for the Unity engine: Animator parameters and clips whose events call methods on the object.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HumanBodyBones { Hips, Spine, Chest, Neck, Head, LeftHand, RightHand }

    [Serializable]
    public class AnimationEvent
    {
        public string functionName, stringParameter;
        public float time, floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) { Array.Resize(ref events, events.Length + 1); events[^1] = evt; }
    }

    // A clip named after a trigger plays once when it is set; one named after a bool, float or int parameter loops
    // while that is true or not zero, then ends its last loop.
    public class Animator : Behaviour
    {
        // Host: the clips of this object.
        public List<AnimationClip> clips = new List<AnimationClip>();
        public int layerCount = 2;

        [Serializable]
        class Playing { public AnimationClip clip; public float time; public string whileOn; }

        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<int, float> weights = new Dictionary<int, float>();
        List<Playing> playing = new List<Playing>();
        bool dead;

        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        public void SetInteger(string name, int value) => ints[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetBool(string name, bool value) => bools[name] = value;
        public float GetLayerWeight(int layerIndex) => weights.TryGetValue(layerIndex, out var v) ? v : layerIndex == 0 ? 1f : 0f;
        public void SetLayerWeight(int layerIndex, float weight) => weights[layerIndex] = weight;
        // "Dead", reached from any state, ends every other clip and its events until "WakeUp".
        public void SetTrigger(string name)
        {
            if (name == "Dead") playing.Clear();
            if (name == "Dead" || name == "WakeUp") dead = name == "Dead";
            var c = Clip(name);
            if (c != null && (!dead || name == "Dead")) Begin(c, null);
        }

        // A child named after the bone (e.g. "RightHand"), else this object.
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => Find(transform, humanBoneId.ToString()) ?? transform;

        static Transform Find(Transform t, string name)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                var c = t.GetChild(i);
                if (c.name == name) return c;
                if (Find(c, name) is Transform f) return f;
            }
            return null;
        }

        AnimationClip Clip(string name) => clips.Find(c => c != null && c.name == name);

        void Begin(AnimationClip c, string whileOn)
        {
            playing.RemoveAll(p => p.clip == c);
            playing.Add(new Playing { clip = c, whileOn = whileOn });
        }

        bool On(string name) => GetBool(name) || GetFloat(name) != 0f || GetInteger(name) != 0;

        internal override void EngineUpdate()
        {
            foreach (var c in clips)
                if (c != null && !dead && On(c.name) && !playing.Exists(p => p.clip == c)) Begin(c, c.name);
            float dt = Time.deltaTime;
            foreach (var p in playing.ToArray())
            {
                // Off again: the clip plays to its end once (a transition with exit time), so its later events still come.
                if (p.whileOn != null && !On(p.whileOn)) p.whileOn = null;
                float t0 = p.time, t1 = t0 + dt, len = Mathf.Max(p.clip.length, 0.001f);
                bool end = t1 >= len - 1e-4f;
                Events(p.clip, t0, end ? float.MaxValue : t1);
                p.time = t1;
                if (!end) continue;
                if (p.whileOn == null) { playing.Remove(p); continue; }
                p.time = Mathf.Max(t1 - len, 0f);
                Events(p.clip, 0f, p.time);
            }
        }

        void Events(AnimationClip c, float from, float to)
        {
            foreach (var e in c.events)
                if (e.time >= from && e.time < to && this != null && gameObject.activeInHierarchy) Fire(e);
        }

        // The method of that name on every behaviour of the object, given the event's parameter of the type it takes.
        void Fire(AnimationEvent e)
        {
            foreach (var mb in GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                MethodInfo m = null;
                for (var k = mb.GetType(); m == null && k != typeof(MonoBehaviour); k = k.BaseType)
                    m = Array.Find(k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        x => x.Name == e.functionName && x.GetParameters().Length <= 1);
                if (m == null) continue;
                var ps = m.GetParameters();
                var t = ps.Length == 0 ? null : ps[0].ParameterType;
                object a = t == typeof(string) ? e.stringParameter : t == typeof(int) ? e.intParameter : t == typeof(float) ? e.floatParameter
                    : t == typeof(AnimationEvent) ? e : e.objectReferenceParameter;
                try { m.Invoke(mb, t == null ? null : new[] { a }); }
                catch (TargetInvocationException x) { Debug.LogException(x.InnerException); }
            }
        }
    }
}
