// Stand-in for the Unity engine: scenes, each built in code by a builder the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single, Additive }

public struct Scene
{
    public string name { get; internal set; }
    public bool IsValid() => name != null;
}

public static class SceneManager
{
    internal static readonly Dictionary<string, Action> builders = new();
    internal static (string, LoadSceneMode)? pending;
    internal static Scene active;

    // Host: the builder that creates what the scene file would hold.
    public static void Register(string name, Action build) { builders[name] = build; }

    // Applied at the end of the current frame, or at once when no frame is running.
    public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
    {
        pending = (sceneName, mode);
        Engine.Idle();
    }

    public static Scene GetActiveScene() => active;
}
