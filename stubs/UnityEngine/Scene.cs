// Stand-in for the Unity engine: scenes, each built in code by a builder the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name { get; internal set; }
}

public static class SceneManager
{
    internal static readonly Dictionary<string, Action> builders = new();
    internal static string pending;
    internal static Scene active;

    // Host: the builder that creates what the scene file would hold.
    public static void Register(string name, Action build) { builders[name] = build; }

    // Applied at the end of the current frame, or at once when no frame is running.
    public static void LoadScene(string sceneName)
    {
        pending = sceneName;
        Engine.Idle();
    }

    public static Scene GetActiveScene() => active;
}
