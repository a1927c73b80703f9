// Stand-in for UnityEngine.Random (Unity 4 API): seedable generator; int Range excludes max, float Range includes it.
namespace UnityEngine
{
    public static class Random
    {
        static int _seed = System.Environment.TickCount;
        static System.Random rng = new System.Random(_seed);
        public static int seed { get { return _seed; } set { _seed = value; rng = new System.Random(value); } }
        public static float value { get { return (float)rng.Next(0x1000001) / 0x1000000; } }
        public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
        public static float Range(float min, float max) { return min + (max - min) * value; }
    }
}
