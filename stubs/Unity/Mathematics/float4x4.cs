// Engine stand-in: Unity.Mathematics float4x4 (column-major 4x4 matrix).
using System;
using System.Globalization;

namespace Unity.Mathematics
{
    [Serializable]
    public partial struct float4x4 : IEquatable<float4x4>, IFormattable
    {
        public float4 c0;
        public float4 c1;
        public float4 c2;
        public float4 c3;

        public static readonly float4x4 identity = new float4x4(
            new float4(1f, 0f, 0f, 0f), new float4(0f, 1f, 0f, 0f), new float4(0f, 0f, 1f, 0f), new float4(0f, 0f, 0f, 1f));
        public static readonly float4x4 zero;

        public float4x4(float4 c0, float4 c1, float4 c2, float4 c3) { this.c0 = c0; this.c1 = c1; this.c2 = c2; this.c3 = c3; }

        /// <summary>Arguments in row-major order (m[row][column]).</summary>
        public float4x4(float m00, float m01, float m02, float m03, float m10, float m11, float m12, float m13,
                        float m20, float m21, float m22, float m23, float m30, float m31, float m32, float m33)
        {
            c0 = new float4(m00, m10, m20, m30);
            c1 = new float4(m01, m11, m21, m31);
            c2 = new float4(m02, m12, m22, m32);
            c3 = new float4(m03, m13, m23, m33);
        }

        public float4x4(float3x3 rotation, float3 translation)
        {
            c0 = new float4(rotation.c0, 0f);
            c1 = new float4(rotation.c1, 0f);
            c2 = new float4(rotation.c2, 0f);
            c3 = new float4(translation, 1f);
        }

        public float4x4(quaternion rotation, float3 translation) : this(new float3x3(rotation), translation) { }
        public float4x4(RigidTransform transform) : this(new float3x3(transform.rot), transform.pos) { }

        public float4 this[int index]
        {
            get => index switch { 0 => c0, 1 => c1, 2 => c2, 3 => c3, _ => throw new IndexOutOfRangeException() };
            set
            {
                switch (index)
                {
                    case 0: c0 = value; break;
                    case 1: c1 = value; break;
                    case 2: c2 = value; break;
                    case 3: c3 = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        /// <summary>Translation, then rotation, then scale applied to a point read right to left: T * R * S.</summary>
        public static float4x4 TRS(float3 translation, quaternion rotation, float3 scale)
        {
            float3x3 r = new float3x3(rotation);
            return new float4x4(new float4(r.c0 * scale.x, 0f), new float4(r.c1 * scale.y, 0f), new float4(r.c2 * scale.z, 0f), new float4(translation, 1f));
        }

        public static float4x4 Translate(float3 vector) => new float4x4(float3x3.identity, vector);
        public static float4x4 Scale(float s) => Scale(new float3(s));
        public static float4x4 Scale(float3 s) =>
            new float4x4(new float4(s.x, 0f, 0f, 0f), new float4(0f, s.y, 0f, 0f), new float4(0f, 0f, s.z, 0f), new float4(0f, 0f, 0f, 1f));

        public static float4x4 operator *(float4x4 a, float s) => new float4x4(a.c0 * s, a.c1 * s, a.c2 * s, a.c3 * s);
        public static float4x4 operator +(float4x4 a, float4x4 b) => new float4x4(a.c0 + b.c0, a.c1 + b.c1, a.c2 + b.c2, a.c3 + b.c3);

        public bool Equals(float4x4 other) => c0.Equals(other.c0) && c1.Equals(other.c1) && c2.Equals(other.c2) && c3.Equals(other.c3);
        public override bool Equals(object obj) => obj is float4x4 o && Equals(o);
        public override int GetHashCode() => HashCode.Combine(c0, c1, c2, c3);
        public override string ToString() => ToString(null, CultureInfo.InvariantCulture);
        public string ToString(string format, IFormatProvider p)
        {
            string Row(float a, float b, float c, float d) =>
                $"{a.ToString(format, p)}f, {b.ToString(format, p)}f, {c.ToString(format, p)}f, {d.ToString(format, p)}f";
            return $"float4x4({Row(c0.x, c1.x, c2.x, c3.x)},  {Row(c0.y, c1.y, c2.y, c3.y)},  " +
                   $"{Row(c0.z, c1.z, c2.z, c3.z)},  {Row(c0.w, c1.w, c2.w, c3.w)})";
        }
    }
}
