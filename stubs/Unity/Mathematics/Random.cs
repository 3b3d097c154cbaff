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

        public void InitState(uint seed = 0x6E624EB7u)
        {
            state = seed;
            CheckState();
            NextState();
        }

        public bool NextBool() => (NextState() & 1) == 1;

        public int NextInt() => (int)NextState() ^ -2147483648;
        public int NextInt(int max) { CheckRange(0, max); return (int)(((ulong)NextState() * (ulong)max) >> 32); }
        public int NextInt(int min, int max)
        {
            CheckRange(min, max);
            uint range = (uint)(max - min);
            return (int)(((ulong)NextState() * range) >> 32) + min;
        }

        public uint NextUInt() => NextState() - 1u;
        public uint NextUInt(uint max) => (uint)(((ulong)NextState() * max) >> 32);
        public uint NextUInt(uint min, uint max)
        {
            if (min > max) throw new ArgumentException("min must be less than or equal to max");
            return (uint)(((ulong)NextState() * (max - min)) >> 32) + min;
        }

        /// <summary>Uniform in [0, 1).</summary>
        public float NextFloat() => math.asfloat(0x3f800000u | (NextState() >> 9)) - 1f;
        public float NextFloat(float max) => NextFloat() * max;
        public float NextFloat(float min, float max) => NextFloat() * (max - min) + min;

        public float2 NextFloat2() => new float2(NextFloat(), NextFloat());
        public float2 NextFloat2(float2 max) => NextFloat2() * max;
        public float2 NextFloat2(float2 min, float2 max) => NextFloat2() * (max - min) + min;
        public float3 NextFloat3() => new float3(NextFloat(), NextFloat(), NextFloat());
        public float3 NextFloat3(float3 max) => NextFloat3() * max;
        public float3 NextFloat3(float3 min, float3 max) => NextFloat3() * (max - min) + min;

        public double NextDouble()
        {
            ulong bits = ((ulong)NextState() << 20) ^ NextState();
            return BitConverter.Int64BitsToDouble((long)(0x3ff0000000000000ul | (bits & 0x000fffffffffffff))) - 1.0;
        }

        /// <summary>A uniformly distributed unit vector in the plane.</summary>
        public float2 NextFloat2Direction()
        {
            float angle = NextFloat() * math.PI * 2f;
            return new float2(MathF.Cos(angle), MathF.Sin(angle));
        }

        /// <summary>A uniformly distributed unit vector in space.</summary>
        public float3 NextFloat3Direction()
        {
            float z = NextFloat() * 2f - 1f;
            float r = MathF.Sqrt(math.max(1f - z * z, 0f));
            float angle = NextFloat() * math.PI * 2f;
            return new float3(MathF.Cos(angle) * r, MathF.Sin(angle) * r, z);
        }

        /// <summary>A uniformly distributed rotation.</summary>
        public quaternion NextQuaternionRotation()
        {
            float u1 = NextFloat(), u2 = NextFloat() * math.PI * 2f, u3 = NextFloat() * math.PI * 2f;
            float a = MathF.Sqrt(1f - u1), b = MathF.Sqrt(u1);
            quaternion q = new quaternion(a * MathF.Sin(u2), a * MathF.Cos(u2), b * MathF.Sin(u3), b * MathF.Cos(u3));
            return q.value.w < 0f ? new quaternion(-q.value) : q;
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
