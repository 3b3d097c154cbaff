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

        /// <summary>Restarts the shared sequence from a seed: the same seed gives the same numbers.</summary>
        public static void InitState(int seed)
        {
            lock (sync) current = Seeded(seed);
        }

        public static State state
        {
            get { lock (sync) return current; }
            set { lock (sync) current = value; }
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

        /// <summary>A point inside or on the circle of radius 1, uniformly distributed.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * MathF.PI * 2f;
                float radius = MathF.Sqrt(value);
                return new Vector2(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius);
            }
        }

        /// <summary>A point on the sphere of radius 1, uniformly distributed.</summary>
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = value * 2f - 1f;
                float angle = value * MathF.PI * 2f;
                float r = MathF.Sqrt(MathF.Max(0f, 1f - z * z));
                return new Vector3(MathF.Cos(angle) * r, MathF.Sin(angle) * r, z);
            }
        }

        /// <summary>A point inside or on the sphere of radius 1, uniformly distributed.</summary>
        public static Vector3 insideUnitSphere => onUnitSphere * MathF.Cbrt(value);

        /// <summary>A uniformly distributed rotation.</summary>
        public static Quaternion rotation
        {
            get
            {
                float u1 = value, u2 = value * MathF.PI * 2f, u3 = value * MathF.PI * 2f;
                float a = MathF.Sqrt(1f - u1), b = MathF.Sqrt(u1);
                return new Quaternion(a * MathF.Sin(u2), a * MathF.Cos(u2), b * MathF.Sin(u3), b * MathF.Cos(u3));
            }
        }

        public static Quaternion rotationUniform => rotation;
    }
}
