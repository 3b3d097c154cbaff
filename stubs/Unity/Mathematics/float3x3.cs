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

        public float3x3(float3 c0, float3 c1, float3 c2) { this.c0 = c0; this.c1 = c1; this.c2 = c2; }

        /// <summary>Rotation matrix of a unit quaternion.</summary>
        public float3x3(quaternion q)
        {
            float x = q.value.x, y = q.value.y, z = q.value.z, w = q.value.w;
            c0 = new float3(1f - 2f * (y * y + z * z), 2f * (x * y + w * z), 2f * (x * z - w * y));
            c1 = new float3(2f * (x * y - w * z), 1f - 2f * (x * x + z * z), 2f * (y * z + w * x));
            c2 = new float3(2f * (x * z + w * y), 2f * (y * z - w * x), 1f - 2f * (x * x + y * y));
        }

        public bool Equals(float3x3 other) => c0.Equals(other.c0) && c1.Equals(other.c1) && c2.Equals(other.c2);
        public override bool Equals(object obj) => obj is float3x3 o && Equals(o);
        /// <summary>
        /// The hash changes between processes here; Unity's math.hash stays fixed across runs.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(c0, c1, c2);
        /// <summary>
        /// Invariant culture, where Unity's ToString() uses the current culture.
        /// </summary>
        public override string ToString() => ToString(null, CultureInfo.InvariantCulture);
        public string ToString(string format, IFormatProvider p) =>
            $"float3x3({c0.x.ToString(format, p)}f, {c1.x.ToString(format, p)}f, {c2.x.ToString(format, p)}f,  " +
            $"{c0.y.ToString(format, p)}f, {c1.y.ToString(format, p)}f, {c2.y.ToString(format, p)}f,  " +
            $"{c0.z.ToString(format, p)}f, {c1.z.ToString(format, p)}f, {c2.z.ToString(format, p)}f)";
    }
}
