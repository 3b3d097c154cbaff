// Engine stand-in: Unity.Mathematics float4 (only what the game calls).
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Unity.Mathematics
{
    [Serializable, JsonObject(MemberSerialization.Fields)]
    public partial struct float4 : IEquatable<float4>, IFormattable
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public float4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public float4(float3 xyz, float w) { x = xyz.x; y = xyz.y; z = xyz.z; this.w = w; }

        public float3 xyz { get => new float3(x, y, z); set { x = value.x; y = value.y; z = value.z; } }

        public static float4 operator +(float4 a, float4 b) => new float4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
        public static float4 operator -(float4 a, float4 b) => new float4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);
        public static float4 operator *(float4 a, float s) => new float4(a.x * s, a.y * s, a.z * s, a.w * s);
        public static float4 operator *(float s, float4 a) => new float4(a.x * s, a.y * s, a.z * s, a.w * s);
        public static float4 operator /(float4 a, float s) => new float4(a.x / s, a.y / s, a.z / s, a.w / s);
        public static float4 operator -(float4 a) => new float4(-a.x, -a.y, -a.z, -a.w);

        public bool Equals(float4 other) => x == other.x && y == other.y && z == other.z && w == other.w;
        public override bool Equals(object obj) => obj is float4 o && Equals(o);
        /// <summary>
        /// Seeded per process by HashCode.Combine, unlike Unity's math.hash, which is the same
        /// every run.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);
        /// <summary>
        /// Formats in the invariant culture; Unity's ToString() uses the current culture.
        /// </summary>
        public override string ToString() => ToString(null, CultureInfo.InvariantCulture);
        public string ToString(string format, IFormatProvider formatProvider) =>
            $"float4({x.ToString(format, formatProvider)}f, {y.ToString(format, formatProvider)}f, {z.ToString(format, formatProvider)}f, {w.ToString(format, formatProvider)}f)";
    }
}
