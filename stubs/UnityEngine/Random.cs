// Stand-in for the Unity engine (headless): UnityEngine.Random on System.Random, seeded by EngineHost.Settings.RandomSeed.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_random;

        static System.Random Rng => s_random ??= EngineHost.Settings.RandomSeed is int seed ? new System.Random(seed) : new System.Random();

        internal static void Reset() { s_random = null; }

        // Both ends inclusive, as in Unity.
        public static float Range(float min, float max) => min + (float)Rng.NextDouble() * (max - min);

        // Max exclusive, as in Unity (min when max <= min).
        public static int Range(int min, int max) => max <= min ? min : Rng.Next(min, max);
    }
}
