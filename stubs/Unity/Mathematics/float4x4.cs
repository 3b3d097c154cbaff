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

        public float4x4(float4 c0, float4 c1, float4 c2, float4 c3) { this.c0 = c0; this.c1 = c1; this.c2 = c2; this.c3 = c3; }

        /// <summary>Translation, then rotation, then scale applied to a point read right to left: T * R * S.</summary>
        public static float4x4 TRS(float3 translation, quaternion rotation, float3 scale)
        {
            float3x3 r = new float3x3(rotation);
            return new float4x4(new float4(r.c0 * scale.x, 0f), new float4(r.c1 * scale.y, 0f), new float4(r.c2 * scale.z, 0f), new float4(translation, 1f));
        }

        public bool Equals(float4x4 other) => c0.Equals(other.c0) && c1.Equals(other.c1) && c2.Equals(other.c2) && c3.Equals(other.c3);
        public override bool Equals(object obj) => obj is float4x4 o && Equals(o);
        /// <summary>
        /// The hash differs from one process to the next here; Unity's math.hash does not.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(c0, c1, c2, c3);
        /// <summary>
        /// Invariant culture, where Unity's ToString() formats in the current culture.
        /// </summary>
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
