// Engine stand-in: Unity.Mathematics float3x3 (column-major 3x3 matrix).
using System;
using System.Globalization;

namespace Unity.Mathematics
{
    [Serializable]
    public struct float3x3 : IEquatable<float3x3>, IFormattable
    {
        public float3 c0;
        public float3 c1;
        public float3 c2;

        public static readonly float3x3 identity = new float3x3(new float3(1f, 0f, 0f), new float3(0f, 1f, 0f), new float3(0f, 0f, 1f));
        public static readonly float3x3 zero;

        public float3x3(float3 c0, float3 c1, float3 c2) { this.c0 = c0; this.c1 = c1; this.c2 = c2; }

        /// <summary>Arguments in row-major order (m[row][column]).</summary>
        public float3x3(float m00, float m01, float m02, float m10, float m11, float m12, float m20, float m21, float m22)
        {
            c0 = new float3(m00, m10, m20);
            c1 = new float3(m01, m11, m21);
            c2 = new float3(m02, m12, m22);
        }

        /// <summary>Rotation matrix of a unit quaternion.</summary>
        public float3x3(quaternion q)
        {
            float x = q.value.x, y = q.value.y, z = q.value.z, w = q.value.w;
            c0 = new float3(1f - 2f * (y * y + z * z), 2f * (x * y + w * z), 2f * (x * z - w * y));
            c1 = new float3(2f * (x * y - w * z), 1f - 2f * (x * x + z * z), 2f * (y * z + w * x));
            c2 = new float3(2f * (x * z + w * y), 2f * (y * z - w * x), 1f - 2f * (x * x + y * y));
        }

        public float3x3(float4x4 m) { c0 = m.c0.xyz; c1 = m.c1.xyz; c2 = m.c2.xyz; }

        public float3 this[int index]
        {
            get => index switch { 0 => c0, 1 => c1, 2 => c2, _ => throw new IndexOutOfRangeException() };
            set
            {
                switch (index)
                {
                    case 0: c0 = value; break;
                    case 1: c1 = value; break;
                    case 2: c2 = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public static float3x3 operator *(float3x3 a, float s) => new float3x3(a.c0 * s, a.c1 * s, a.c2 * s);
        public static float3x3 operator +(float3x3 a, float3x3 b) => new float3x3(a.c0 + b.c0, a.c1 + b.c1, a.c2 + b.c2);
        public static float3x3 operator -(float3x3 a, float3x3 b) => new float3x3(a.c0 - b.c0, a.c1 - b.c1, a.c2 - b.c2);

        public bool Equals(float3x3 other) => c0.Equals(other.c0) && c1.Equals(other.c1) && c2.Equals(other.c2);
        public override bool Equals(object obj) => obj is float3x3 o && Equals(o);
        public override int GetHashCode() => HashCode.Combine(c0, c1, c2);
        public override string ToString() => ToString(null, CultureInfo.InvariantCulture);
        public string ToString(string format, IFormatProvider p) =>
            $"float3x3({c0.x.ToString(format, p)}f, {c1.x.ToString(format, p)}f, {c2.x.ToString(format, p)}f,  " +
            $"{c0.y.ToString(format, p)}f, {c1.y.ToString(format, p)}f, {c2.y.ToString(format, p)}f,  " +
            $"{c0.z.ToString(format, p)}f, {c1.z.ToString(format, p)}f, {c2.z.ToString(format, p)}f)";
    }
}
