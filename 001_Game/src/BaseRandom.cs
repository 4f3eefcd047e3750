/*
 * Wraps one shared System.Random, seeded once from Environment.TickCount, so every caller in the
 * process draws from the same sequence; the helpers return ints, floats and doubles in half-open
 * ranges.
 */
using System;

namespace Game
{
    public static class BaseRandom
    {
        private readonly static Random random = new Random(Environment.TickCount);

        public static int Next()
        {
            return random.Next();
        }

        public static int Next(int max)
        {
            return random.Next(max);
        }

        /// <param name="min">需大于等于0</param>
        /// <param name="max">大于min</param>
        public static int Next(int min, int max)
        {
            // max is exclusive, as in Random.Next: Next(0, 3) yields 0, 1 or 2.
            return random.Next(min, max);
        }

        public static float NextFloat()
        {
            return (float)random.NextDouble();
        }

        public static float Next(float max)
        {
            return (float)(random.NextDouble() * max);
        }

        /// <param name="min">需大于等于0</param>
        /// <param name="max">大于min</param>
        public static float Next(float min, float max)
        {
            // Scales a draw in [0,1) onto [min,max): min 2, max 5 and a draw of 0.5 give 3.5.
            return min + (float)(random.NextDouble() * (max - min));
        }

        public static double NextDouble()
        {
            return random.NextDouble();
        }
    }

}
