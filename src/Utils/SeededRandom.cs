/*
 * A process-wide random source that can be reseeded for repeatable sequences. It counts draws
 * since the last SetSeed.
 */
using System;

namespace Alsanor.Utils
{
    public class SeededRandom
    {
        private static Random _random = new Random();
        
        public static int count {
            get;
            private set;
        }

        public static void SetSeed(int seed)
        {
            count = 0;
            _random = new Random(seed);
        }

        public static void SeedWithTimer()
        {
            // count is not reset here, so it keeps counting from the earlier seed.
            _random = new Random();
        }

        public static int NextInt(int max)
        {
            return NextInt(0, max);
        }

        /// <summary>
        /// min is inclusive and max exclusive. When min equals max the result is min; when min is
        /// above max the call throws.
        /// </summary>
        public static int NextInt(int min, int max)
        {
            count++;
            return _random.Next(min, max);
        }

        public static float NextFloat()
        {
            count++;
            return (float) _random.NextDouble();
        }
    }
}
