// Stand-in for the Unity engine: the Input Manager (buttons and axes), fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), downs = new HashSet<string>(), ups = new HashSet<string>(),
            newDowns = new HashSet<string>(), newUps = new HashSet<string>(), state = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        // Host: press or release an Input Manager button; GetButtonDown/Up see it during the next frame.
        public static void SetButton(string name, bool down)
        {
            if (down == held.Contains(name)) return;
            if (down) { held.Add(name); newDowns.Add(name); }
            else { held.Remove(name); newUps.Add(name); }
        }

        // Host: set an axis value (-1..1).
        public static void SetAxis(string name, float value) { axes[name] = value; }

        // Called by Engine.Frame before anything else: latches this frame's button edges.
        internal static void BeginFrame()
        {
            downs.Clear(); downs.UnionWith(newDowns); newDowns.Clear();
            ups.Clear(); ups.UnionWith(newUps); newUps.Clear();
            state.Clear(); state.UnionWith(held); state.UnionWith(downs);
        }

        // Called by Engine.Reset.
        internal static void Clear()
        {
            held.Clear(); downs.Clear(); ups.Clear(); newDowns.Clear(); newUps.Clear(); state.Clear(); axes.Clear();
        }

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }
        public static bool GetButton(string buttonName) { return state.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return downs.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return ups.Contains(buttonName); }
    }
}
