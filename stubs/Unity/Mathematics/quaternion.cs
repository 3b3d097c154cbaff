// Engine stand-in: Unity.Mathematics quaternion (only what the game calls).
#pragma warning disable CS8981 // Unity.Mathematics type names are lower case.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Unity.Mathematics
{
    [Serializable, JsonObject(MemberSerialization.Fields)]
    public partial struct quaternion : IEquatable<quaternion>, IFormattable
    {
        public float4 value;

        public static readonly quaternion identity = new quaternion(0f, 0f, 0f, 1f);

        public quaternion(float x, float y, float z, float w) { value = new float4(x, y, z, w); }
        public quaternion(float4 value) { this.value = value; }

        /// <summary>Rotation part of an orthonormal 3x3 matrix (columns are the rotated axes).</summary>
        public quaternion(float3x3 m)
        {
            float m00 = m.c0.x, m10 = m.c0.y, m20 = m.c0.z;
            float m01 = m.c1.x, m11 = m.c1.y, m21 = m.c1.z;
            float m02 = m.c2.x, m12 = m.c2.y, m22 = m.c2.z;
            float trace = m00 + m11 + m22;
            float4 q;
            if (trace > 0f)
            {
                float s = MathF.Sqrt(trace + 1f) * 2f;
                q = new float4((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = MathF.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new float4(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                float s = MathF.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new float4((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                float s = MathF.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new float4((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            value = math.normalize(new quaternion(q)).value;
        }

        public static quaternion RotateX(float angle) => new quaternion(MathF.Sin(0.5f * angle), 0f, 0f, MathF.Cos(0.5f * angle));
        public static quaternion RotateY(float angle) => new quaternion(0f, MathF.Sin(0.5f * angle), 0f, MathF.Cos(0.5f * angle));
        public static quaternion RotateZ(float angle) => new quaternion(0f, 0f, MathF.Sin(0.5f * angle), MathF.Cos(0.5f * angle));

        /// <summary>Rotation around x, then y, then z (radians).</summary>
        public static quaternion EulerXYZ(float3 xyz) => Euler(xyz, math.RotationOrder.XYZ);
        public static quaternion EulerXYZ(float x, float y, float z) => EulerXYZ(new float3(x, y, z));
        /// <summary>Rotation around z, then x, then y (radians): Unity's default order.</summary>
        public static quaternion EulerZXY(float3 xyz) => Euler(xyz, math.RotationOrder.ZXY);

        public static quaternion Euler(float3 xyz, math.RotationOrder order = math.RotationOrder.ZXY)
        {
            quaternion qx = RotateX(xyz.x), qy = RotateY(xyz.y), qz = RotateZ(xyz.z);
            // The first rotation applied is the rightmost factor.
            return order switch
            {
                math.RotationOrder.XYZ => math.mul(qz, math.mul(qy, qx)),
                math.RotationOrder.XZY => math.mul(qy, math.mul(qz, qx)),
                math.RotationOrder.YXZ => math.mul(qz, math.mul(qx, qy)),
                math.RotationOrder.YZX => math.mul(qx, math.mul(qz, qy)),
                math.RotationOrder.ZXY => math.mul(qy, math.mul(qx, qz)),
                math.RotationOrder.ZYX => math.mul(qx, math.mul(qy, qz)),
                _ => identity
            };
        }

        /// <summary>Like LookRotation, but normalizes its inputs and gives identity when they are degenerate or collinear.</summary>
        public static quaternion LookRotationSafe(float3 forward, float3 up)
        {
            float forwardLengthSq = math.lengthsq(forward), upLengthSq = math.lengthsq(up);
            // Only zero, tiny or non-finite squared lengths give identity here; Unity also gives
            // identity once a squared length reaches 1e35, which this stub accepts.
            if (!(forwardLengthSq > 1e-35f) || !(upLengthSq > 1e-35f) || !math.isfinite(forwardLengthSq) || !math.isfinite(upLengthSq))
                return identity;
            float3 f = forward / MathF.Sqrt(forwardLengthSq);
            float3 u = up / MathF.Sqrt(upLengthSq);
            float3 right = math.cross(u, f);
            float rightLengthSq = math.lengthsq(right);
            if (!(rightLengthSq > 1e-35f) || !math.isfinite(rightLengthSq))
                return identity;
            right /= MathF.Sqrt(rightLengthSq);
            return new quaternion(new float3x3(right, math.cross(f, right), f));
        }

        public bool Equals(quaternion other) => value.Equals(other.value);
        public override bool Equals(object obj) => obj is quaternion o && Equals(o);
        /// <summary>
        /// The hash changes between processes, unlike Unity's math.hash, which is fixed across
        /// runs.
        /// </summary>
        public override int GetHashCode() => value.GetHashCode();
        /// <summary>
        /// Invariant culture here; Unity's ToString() uses the current culture.
        /// </summary>
        public override string ToString() => ToString(null, CultureInfo.InvariantCulture);
        public string ToString(string format, IFormatProvider formatProvider) =>
            $"quaternion({value.x.ToString(format, formatProvider)}f, {value.y.ToString(format, formatProvider)}f, {value.z.ToString(format, formatProvider)}f, {value.w.ToString(format, formatProvider)}f)";
    }
}
