// Stand-in for Unity's Random, backed by System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + rng.Next(0x1000001) / (float)0x1000000 * (max - min);
    }
}
