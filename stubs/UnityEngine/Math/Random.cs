// Engine stand-in: stands in for UnityEngine.Random, the engine's shared seeded random source.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int currentSeed = Environment.TickCount;
        private static System.Random generator = new System.Random(currentSeed);

        /// <summary>Setting the seed restarts the sequence, so the same seed gives the same draws.</summary>
        public static int seed
        {
            get { return currentSeed; }
            set
            {
                currentSeed = value;
                generator = new System.Random(value);
            }
        }

        /// <summary>A float from 0 to 1, both ends included.</summary>
        public static float value => generator.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        /// <summary>A float from min to max, both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>
        /// An int from min (included) to max (excluded); min when they are equal. When max is below
        /// min the range runs from max (excluded) to min (included).
        /// </summary>
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (min < max)
            {
                return (int)(min + (long)(generator.NextDouble() * ((long)max - min)));
            }
            return (int)(min - (long)(generator.NextDouble() * ((long)min - max)));
        }
    }
}
