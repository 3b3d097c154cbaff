// Engine stand-in: Unity.Mathematics math (the functions and constants the game and the stand-in call).
#pragma warning disable CS8981 // Unity.Mathematics type names are lower case.
using System;

namespace Unity.Mathematics
{
    public static partial class math
    {
        public enum RotationOrder : byte { XYZ, XZY, YXZ, YZX, ZXY, ZYX, Default = ZXY }

        public const float PI = 3.14159265358979323846f;
        public const float TODEGREES = 57.29577951308232f;
        public const float TORADIANS = 0.017453292519943296f;

        // Scalars
        public static float abs(float x) => MathF.Abs(x);
        public static int min(int a, int b) => a < b ? a : b;
        public static long min(long a, long b) => a < b ? a : b;
        public static float min(float a, float b) => float.IsNaN(b) || a < b ? a : b;
        public static int max(int a, int b) => a > b ? a : b;
        public static float max(float a, float b) => float.IsNaN(b) || a > b ? a : b;
        public static float clamp(float x, float a, float b) => max(a, min(b, x));
        public static float saturate(float x) => clamp(x, 0f, 1f);
        public static float lerp(float x, float y, float s) => x + s * (y - x);
        public static float rsqrt(float x) => 1f / MathF.Sqrt(x);
        public static float atan2(float y, float x) => MathF.Atan2(y, x);
        public static float radians(float x) => x * TORADIANS;
        public static float degrees(float x) => x * TODEGREES;
        public static bool isfinite(float x) => float.IsFinite(x);
        public static unsafe float asfloat(uint x) => *(float*)&x;

        // float3
        public static float dot(float3 a, float3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float3 cross(float3 a, float3 b) => new float3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float lengthsq(float3 v) => dot(v, v);
        public static float length(float3 v) => MathF.Sqrt(dot(v, v));
        public static float distancesq(float3 a, float3 b) => lengthsq(b - a);
        public static float distance(float3 a, float3 b) => length(b - a);
        public static float3 normalize(float3 v) => v * rsqrt(dot(v, v));

        // float4
        public static float4 lerp(float4 x, float4 y, float s) => x + s * (y - x);
        public static float dot(float4 a, float4 b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        // bool vectors
        public static bool all(bool3 v) => v.x && v.y && v.z;

        // Directions (Unity's left-handed, y-up convention)
        public static float3 forward() => new float3(0f, 0f, 1f);
        public static float3 up() => new float3(0f, 1f, 0f);
        public static float3 forward(quaternion q) => mul(q, forward());

        // Quaternions
        public static float dot(quaternion a, quaternion b) => dot(a.value, b.value);
        public static quaternion normalize(quaternion q) => new quaternion(q.value * rsqrt(dot(q.value, q.value)));
        public static quaternion conjugate(quaternion q) => new quaternion(-q.value.x, -q.value.y, -q.value.z, q.value.w);
        public static quaternion inverse(quaternion q)
        {
            quaternion c = conjugate(q);
            return new quaternion(c.value / dot(q.value, q.value));
        }

        /// <summary>Composition: the result rotates by b first, then by a.</summary>
        public static quaternion mul(quaternion a, quaternion b)
        {
            float4 p = a.value, q = b.value;
            return new quaternion(
                p.w * q.x + p.x * q.w + p.y * q.z - p.z * q.y,
                p.w * q.y - p.x * q.z + p.y * q.w + p.z * q.x,
                p.w * q.z + p.x * q.y - p.y * q.x + p.z * q.w,
                p.w * q.w - p.x * q.x - p.y * q.y - p.z * q.z);
        }

        /// <summary>Rotates a vector by a unit quaternion.</summary>
        public static float3 mul(quaternion q, float3 v)
        {
            float3 u = q.value.xyz;
            float3 t = 2f * cross(u, v);
            return v + q.value.w * t + cross(u, t);
        }

        public static float3 rotate(quaternion q, float3 v) => mul(q, v);

        /// <summary>Spherical interpolation along the shorter arc; t is not clamped.</summary>
        public static quaternion slerp(quaternion a, quaternion b, float t)
        {
            float d = dot(a, b);
            float4 bv = b.value;
            if (d < 0f) { d = -d; bv = -bv; }
            if (d > 0.9995f)
                return normalize(new quaternion(lerp(a.value, bv, t)));
            float theta = MathF.Acos(d);
            float sinTheta = MathF.Sin(theta);
            float wa = MathF.Sin((1f - t) * theta) / sinTheta;
            float wb = MathF.Sin(t * theta) / sinTheta;
            return new quaternion(a.value * wa + bv * wb);
        }

        /// <summary>Angle in radians between two unit quaternions.</summary>
        public static float angle(quaternion a, quaternion b)
        {
            float d = min(abs(dot(a, b)), 1f);
            return 2f * MathF.Acos(d);
        }
    }
}
