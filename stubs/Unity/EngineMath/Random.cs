// Engine stand-in: UnityEngine.Random (one shared xorshift128 generator, seeded at start-up).
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            internal uint s0, s1, s2, s3;
        }

        static readonly object sync = new object();
        static State current = Seeded(Environment.TickCount ^ (int)DateTime.UtcNow.Ticks);

        static State Seeded(int seed)
        {
            State s;
            s.s0 = (uint)seed;
            s.s1 = s.s0 * 1812433253u + 1u;
            s.s2 = s.s1 * 1812433253u + 1u;
            s.s3 = s.s2 * 1812433253u + 1u;
            return s;
        }

        static uint Next()
        {
            lock (sync)
            {
                uint t = current.s0 ^ (current.s0 << 11);
                current.s0 = current.s1;
                current.s1 = current.s2;
                current.s2 = current.s3;
                current.s3 = current.s3 ^ (current.s3 >> 19) ^ t ^ (t >> 8);
                return current.s3;
            }
        }

        /// <summary>Uniform in [0, 1], both ends included.</summary>
        public static float value => (Next() & 0x7FFFFFu) / (float)0x7FFFFF;

        /// <summary>Uniform in [minInclusive, maxInclusive]; the bounds are swapped when reversed.</summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        /// <summary>
        /// Uniform in [minInclusive, maxExclusive). Equal bounds give minInclusive; when reversed,
        /// the result lies in (maxExclusive, minInclusive].
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive)
                return (int)(minInclusive + Next() % (long)((long)maxExclusive - minInclusive));
            return (int)(minInclusive - Next() % (long)((long)minInclusive - maxExclusive));
        }
    }
}
