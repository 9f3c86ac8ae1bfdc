// Stand-in for the Unity engine: UnityEngine.Random.
namespace UnityEngine;

public static class Random
{
    static System.Random r = new System.Random();
    public static void InitState(int seed) { r = new System.Random(seed); }
    public static int Range(int min, int max) => max <= min ? min : r.Next(min, max);
    /// <summary>
    /// Never returns max; Unity's float range can.
    /// </summary>
    public static float Range(float min, float max) => min + (float)r.NextDouble() * (max - min);
}
