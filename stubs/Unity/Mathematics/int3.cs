// Engine stand-in: Unity.Mathematics int3 (only what the game calls).
using System;
using Newtonsoft.Json;

namespace Unity.Mathematics
{
    [Serializable, JsonObject(MemberSerialization.Fields)]
    public struct int3 : IEquatable<int3>
    {
        public int x;
        public int y;
        public int z;

        public static readonly int3 zero;

        public int3(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }
        public int3(int v) { x = v; y = v; z = v; }

        public static implicit operator int3(int v) => new int3(v);
        public static explicit operator int3(float3 v) => new int3((int)v.x, (int)v.y, (int)v.z);
        public static implicit operator float3(int3 v) => new float3(v.x, v.y, v.z);

        public int this[int index]
        {
            get => index switch { 0 => x, 1 => y, 2 => z, _ => throw new IndexOutOfRangeException() };
            set
            {
                switch (index)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public static int3 operator +(int3 a, int3 b) => new int3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static int3 operator -(int3 a, int3 b) => new int3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static int3 operator *(int3 a, int3 b) => new int3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static int3 operator *(int3 a, int s) => new int3(a.x * s, a.y * s, a.z * s);
        public static int3 operator -(int3 a) => new int3(-a.x, -a.y, -a.z);
        public static bool3 operator ==(int3 a, int3 b) => new bool3(a.x == b.x, a.y == b.y, a.z == b.z);
        public static bool3 operator !=(int3 a, int3 b) => new bool3(a.x != b.x, a.y != b.y, a.z != b.z);

        public bool Equals(int3 other) => x == other.x && y == other.y && z == other.z;
        public override bool Equals(object obj) => obj is int3 o && Equals(o);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"int3({x}, {y}, {z})";
    }
}
