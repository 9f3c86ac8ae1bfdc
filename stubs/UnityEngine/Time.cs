// Stand-in for the Unity engine: Time, advanced by Engine.Frame in fixed steps.
namespace UnityEngine;

public static class Time
{
    internal static double now;
    public static float time => (float)now;
    public static float timeScale { get; set; } = 1f;
    public static float deltaTime => Engine.Step * timeScale;
    public static float fixedDeltaTime => Engine.Step * timeScale;
    public static int frameCount { get; internal set; }
}
