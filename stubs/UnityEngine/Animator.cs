// Stand-in for the Unity engine: Animator parameters and clips whose events call methods on the object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HumanBodyBones { Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head, LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand }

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
        public bool loop;
        public AnimationEvent[] events = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) { Array.Resize(ref events, events.Length + 1); events[^1] = evt; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        // Host: the clips of this object, found by name (a trigger's, a bool's, or Play's).
        public List<AnimationClip> clips = new List<AnimationClip>();
        public float speed = 1f;
        public int layerCount = 2;
        public RuntimeAnimatorController runtimeAnimatorController;

        [Serializable]
        class Playing { public AnimationClip clip; public float time; public string whileBool; public bool loop; }

        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        List<string> triggers = new List<string>();
        Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        List<Playing> playing = new List<Playing>();

        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out var v) ? v : 0; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public float GetLayerWeight(int layerIndex) { return layerWeights.TryGetValue(layerIndex, out var v) ? v : layerIndex == 0 ? 1f : 0f; }
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        public void SetTrigger(string name)
        {
            var c = Clip(name);
            if (c == null) { if (!triggers.Contains(name)) triggers.Add(name); }
            else Begin(c, null, false);
        }

        public void Play(string stateName) { var c = Clip(stateName); if (c != null) Begin(c, null, c.loop); }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }

        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            return Find(transform, humanBoneId.ToString()) ?? transform;
        }

        static Transform Find(Transform t, string name)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                var c = t.GetChild(i);
                if (c.name == name) return c;
                var f = Find(c, name);
                if (f != null) return f;
            }
            return null;
        }

        AnimationClip Clip(string name) { return clips.Find(c => c != null && c.name == name); }

        void Begin(AnimationClip c, string whileBool, bool loop)
        {
            playing.RemoveAll(p => p.clip == c);
            playing.Add(new Playing { clip = c, whileBool = whileBool, loop = loop });
        }

        internal override void EngineUpdate()
        {
            foreach (var kv in bools)
            {
                var c = Clip(kv.Key);
                if (c == null) continue;
                bool on = playing.Exists(p => p.clip == c);
                if (kv.Value && !on) Begin(c, kv.Key, true);
            }
            float dt = Time.deltaTime * speed;
            foreach (var p in playing.ToArray())
            {
                if (p.whileBool != null && !GetBool(p.whileBool)) { playing.Remove(p); continue; }
                float t0 = p.time, t1 = t0 + dt, len = Mathf.Max(p.clip.length, 0.0001f);
                bool end = t1 >= len;
                foreach (var e in p.clip.events)
                    if (e.time >= t0 && (e.time < t1 || end) && this != null && gameObject.activeInHierarchy)
                        MessageCall.Send(gameObject, e.functionName, e);
                if (!end) p.time = t1;
                else if (p.loop) p.time = 0f;
                else playing.Remove(p);
            }
        }
    }
}
