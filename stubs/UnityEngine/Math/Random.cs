// Stand-in for UnityEngine.Random (Unity engine): one seeded generator for the whole engine.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // Float range includes both ends; int range excludes max.
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

        public static Vector2 insideUnitCircle
        {
            get
            {
                double r = Math.Sqrt(rng.NextDouble()), t = rng.NextDouble() * 2.0 * Math.PI;
                return new Vector2((float)(r * Math.Cos(t)), (float)(r * Math.Sin(t)));
            }
        }
    }
}
