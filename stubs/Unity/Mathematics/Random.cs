// Engine stand-in: Unity.Mathematics Random (a seeded xorshift32 generator kept in a struct).
using System;

namespace Unity.Mathematics
{
    [Serializable]
    public partial struct Random
    {
        public uint state;

        /// <summary>The seed must not be zero.</summary>
        public Random(uint seed)
        {
            state = seed;
            CheckState();
            NextState();
        }

        /// <summary>A generator whose seed is a hash of index, so consecutive indices give unrelated sequences.</summary>
        public static Random CreateFromIndex(uint index)
        {
            if (index == uint.MaxValue)
                throw new ArgumentException("Index must not be uint.MaxValue");
            uint seed = WangHash(index ^ 0x9E3779B9u);
            return new Random(seed != 0 ? seed : 0x6E624EB7u);
        }

        public int NextInt(int min, int max)
        {
            CheckRange(min, max);
            uint range = (uint)(max - min);
            return (int)(((ulong)NextState() * range) >> 32) + min;
        }

        /// <summary>Uniform in [0, 1).</summary>
        public float NextFloat() => math.asfloat(0x3f800000u | (NextState() >> 9)) - 1f;
        public float NextFloat(float min, float max) => NextFloat() * (max - min) + min;

        /// <summary>A uniformly distributed unit vector in the plane.</summary>
        public float2 NextFloat2Direction()
        {
            float angle = NextFloat() * math.PI * 2f;
            return new float2(MathF.Cos(angle), MathF.Sin(angle));
        }

        uint NextState()
        {
            CheckState();
            uint previous = state;
            state ^= state << 13;
            state ^= state >> 17;
            state ^= state << 5;
            return previous;
        }

        void CheckState()
        {
            if (state == 0)
                throw new ArgumentException("Random state must be non-zero: seed it with a non-zero value");
        }

        static void CheckRange(int min, int max)
        {
            if (min > max) throw new ArgumentException("min must be less than or equal to max");
        }

        static uint WangHash(uint n)
        {
            n = (n ^ 61u) ^ (n >> 16);
            n *= 9u;
            n ^= n >> 4;
            n *= 0x27d4eb2du;
            n ^= n >> 15;
            return n;
        }
    }
}
