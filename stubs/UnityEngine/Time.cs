// Stand-in for the Unity engine: Time, advanced by Engine.Frame in fixed steps.
namespace UnityEngine;

public static class Time
{
    internal static double now;
    internal static int frameCount;
    public static float time => (float)now;
    public static float timeScale => 1f;
    public static float deltaTime => Engine.Step;
}
