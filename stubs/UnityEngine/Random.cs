// Stand-in for the Unity engine: UnityEngine.Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random r = new System.Random();
        public static void InitState(int seed) { r = new System.Random(seed); }
        public static float value => (float)r.NextDouble();
        public static int Range(int min, int max) => max <= min ? min : r.Next(min, max);
        public static float Range(float min, float max) => min + value * (max - min);
        public static Vector2 insideUnitCircle
        {
            get { float a = value * 2f * Mathf.PI, d = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * d, Mathf.Sin(a) * d); }
        }
        public static Vector3 onUnitSphere
        {
            get { float z = Range(-1f, 1f), a = value * 2f * Mathf.PI, s = Mathf.Sqrt(1f - z * z); return new Vector3(Mathf.Cos(a) * s, Mathf.Sin(a) * s, z); }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
    }
}
