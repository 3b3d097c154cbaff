// Engine stand-in: Unity.Mathematics math (the functions and constants the game and the stand-in call).
#pragma warning disable CS8981 // Unity.Mathematics type names are lower case.
using System;

namespace Unity.Mathematics
{
    public static partial class math
    {
        public enum RotationOrder : byte { XYZ, XZY, YXZ, YZX, ZXY, ZYX, Default = ZXY }

        public const float PI = 3.14159265358979323846f;
        public const float PI2 = PI * 2f;
        public const float TAU = PI * 2f;
        public const float PIHALF = PI * 0.5f;
        public const float E = 2.71828182845904523536f;
        public const float SQRT2 = 1.41421356237309504880f;
        public const float EPSILON = 1.1920928955078125e-7f;
        public const float FLT_MIN_NORMAL = 1.175494351e-38f;
        public const float INFINITY = float.PositiveInfinity;
        public const float NAN = float.NaN;
        public const float TODEGREES = 57.29577951308232f;
        public const float TORADIANS = 0.017453292519943296f;

        // Scalars
        public static int abs(int x) => Math.Abs(x);
        public static long abs(long x) => Math.Abs(x);
        public static float abs(float x) => MathF.Abs(x);
        public static double abs(double x) => Math.Abs(x);
        public static int min(int a, int b) => a < b ? a : b;
        public static uint min(uint a, uint b) => a < b ? a : b;
        public static long min(long a, long b) => a < b ? a : b;
        public static ulong min(ulong a, ulong b) => a < b ? a : b;
        public static float min(float a, float b) => float.IsNaN(b) || a < b ? a : b;
        public static double min(double a, double b) => double.IsNaN(b) || a < b ? a : b;
        public static int max(int a, int b) => a > b ? a : b;
        public static uint max(uint a, uint b) => a > b ? a : b;
        public static long max(long a, long b) => a > b ? a : b;
        public static ulong max(ulong a, ulong b) => a > b ? a : b;
        public static float max(float a, float b) => float.IsNaN(b) || a > b ? a : b;
        public static double max(double a, double b) => double.IsNaN(b) || a > b ? a : b;
        public static int clamp(int x, int a, int b) => max(a, min(b, x));
        public static uint clamp(uint x, uint a, uint b) => max(a, min(b, x));
        public static long clamp(long x, long a, long b) => max(a, min(b, x));
        public static float clamp(float x, float a, float b) => max(a, min(b, x));
        public static double clamp(double x, double a, double b) => max(a, min(b, x));
        public static float saturate(float x) => clamp(x, 0f, 1f);
        public static double saturate(double x) => clamp(x, 0.0, 1.0);
        public static float lerp(float x, float y, float s) => x + s * (y - x);
        public static double lerp(double x, double y, double s) => x + s * (y - x);
        public static float unlerp(float a, float b, float x) => (x - a) / (b - a);
        public static float remap(float a, float b, float c, float d, float x) => lerp(c, d, unlerp(a, b, x));
        public static float smoothstep(float a, float b, float x) { float t = saturate((x - a) / (b - a)); return t * t * (3f - 2f * t); }
        public static float step(float y, float x) => x >= y ? 1f : 0f;
        public static float select(float a, float b, bool c) => c ? b : a;
        public static int select(int a, int b, bool c) => c ? b : a;
        public static float sign(float x) => x > 0f ? 1f : x < 0f ? -1f : 0f;
        public static float sqrt(float x) => MathF.Sqrt(x);
        public static double sqrt(double x) => Math.Sqrt(x);
        public static float rsqrt(float x) => 1f / MathF.Sqrt(x);
        public static float pow(float x, float y) => MathF.Pow(x, y);
        public static float exp(float x) => MathF.Exp(x);
        public static float log(float x) => MathF.Log(x);
        public static float log2(float x) => MathF.Log2(x);
        public static float log10(float x) => MathF.Log10(x);
        public static float floor(float x) => MathF.Floor(x);
        public static float ceil(float x) => MathF.Ceiling(x);
        public static float round(float x) => MathF.Round(x);
        public static float trunc(float x) => MathF.Truncate(x);
        public static float frac(float x) => x - MathF.Floor(x);
        public static float fmod(float x, float y) => x % y;
        public static float sin(float x) => MathF.Sin(x);
        public static float cos(float x) => MathF.Cos(x);
        public static float tan(float x) => MathF.Tan(x);
        public static float asin(float x) => MathF.Asin(x);
        public static float acos(float x) => MathF.Acos(x);
        public static float atan(float x) => MathF.Atan(x);
        public static float atan2(float y, float x) => MathF.Atan2(y, x);
        public static double sin(double x) => Math.Sin(x);
        public static double cos(double x) => Math.Cos(x);
        public static double atan2(double y, double x) => Math.Atan2(y, x);
        public static void sincos(float x, out float s, out float c) { s = MathF.Sin(x); c = MathF.Cos(x); }
        public static float radians(float x) => x * TORADIANS;
        public static double radians(double x) => x * (Math.PI / 180.0);
        public static float degrees(float x) => x * TODEGREES;
        public static double degrees(double x) => x * (180.0 / Math.PI);
        public static bool isfinite(float x) => float.IsFinite(x);
        public static bool isfinite(double x) => double.IsFinite(x);
        public static bool isnan(float x) => float.IsNaN(x);
        public static bool isinf(float x) => float.IsInfinity(x);
        public static unsafe float asfloat(uint x) => *(float*)&x;
        public static unsafe float asfloat(int x) => *(float*)&x;
        public static unsafe uint asuint(float x) => *(uint*)&x;
        public static unsafe int asint(float x) => *(int*)&x;

        // float2
        public static float2 abs(float2 v) => new float2(abs(v.x), abs(v.y));
        public static float2 min(float2 a, float2 b) => new float2(min(a.x, b.x), min(a.y, b.y));
        public static float2 max(float2 a, float2 b) => new float2(max(a.x, b.x), max(a.y, b.y));
        public static float2 clamp(float2 x, float2 a, float2 b) => max(a, min(b, x));
        public static float2 saturate(float2 x) => clamp(x, 0f, 1f);
        public static float2 lerp(float2 x, float2 y, float s) => x + s * (y - x);
        public static float dot(float2 a, float2 b) => a.x * b.x + a.y * b.y;
        public static float lengthsq(float2 v) => dot(v, v);
        public static float length(float2 v) => MathF.Sqrt(dot(v, v));
        public static float distancesq(float2 a, float2 b) => lengthsq(b - a);
        public static float distance(float2 a, float2 b) => length(b - a);
        public static float2 normalize(float2 v) => v * rsqrt(dot(v, v));
        public static float2 normalizesafe(float2 v, float2 defaultvalue = default)
        {
            float len = dot(v, v);
            return len > FLT_MIN_NORMAL ? v * rsqrt(len) : defaultvalue;
        }
        public static bool2 isfinite(float2 v) => new bool2(isfinite(v.x), isfinite(v.y));
        public static float cmin(float2 v) => min(v.x, v.y);
        public static float cmax(float2 v) => max(v.x, v.y);
        public static float csum(float2 v) => v.x + v.y;

        // float3
        public static float3 abs(float3 v) => new float3(abs(v.x), abs(v.y), abs(v.z));
        public static float3 min(float3 a, float3 b) => new float3(min(a.x, b.x), min(a.y, b.y), min(a.z, b.z));
        public static float3 max(float3 a, float3 b) => new float3(max(a.x, b.x), max(a.y, b.y), max(a.z, b.z));
        public static float3 clamp(float3 x, float3 a, float3 b) => max(a, min(b, x));
        public static float3 saturate(float3 x) => clamp(x, 0f, 1f);
        public static float3 lerp(float3 x, float3 y, float s) => x + s * (y - x);
        public static float3 lerp(float3 x, float3 y, float3 s) => x + s * (y - x);
        public static float3 floor(float3 v) => new float3(floor(v.x), floor(v.y), floor(v.z));
        public static float3 ceil(float3 v) => new float3(ceil(v.x), ceil(v.y), ceil(v.z));
        public static float3 round(float3 v) => new float3(round(v.x), round(v.y), round(v.z));
        public static float3 sign(float3 v) => new float3(sign(v.x), sign(v.y), sign(v.z));
        public static float3 sqrt(float3 v) => new float3(sqrt(v.x), sqrt(v.y), sqrt(v.z));
        public static float3 radians(float3 v) => v * TORADIANS;
        public static float3 degrees(float3 v) => v * TODEGREES;
        public static float3 select(float3 a, float3 b, bool c) => c ? b : a;
        public static float3 select(float3 a, float3 b, bool3 c) => new float3(c.x ? b.x : a.x, c.y ? b.y : a.y, c.z ? b.z : a.z);
        public static float dot(float3 a, float3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float3 cross(float3 a, float3 b) => new float3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float lengthsq(float3 v) => dot(v, v);
        public static float length(float3 v) => MathF.Sqrt(dot(v, v));
        public static float distancesq(float3 a, float3 b) => lengthsq(b - a);
        public static float distance(float3 a, float3 b) => length(b - a);
        public static float3 normalize(float3 v) => v * rsqrt(dot(v, v));
        public static float3 normalizesafe(float3 v, float3 defaultvalue = default)
        {
            float len = dot(v, v);
            return len > FLT_MIN_NORMAL ? v * rsqrt(len) : defaultvalue;
        }
        public static float3 reflect(float3 i, float3 n) => i - 2f * n * dot(i, n);
        public static float3 project(float3 a, float3 ontoB) => dot(a, ontoB) / dot(ontoB, ontoB) * ontoB;
        public static bool3 isfinite(float3 v) => new bool3(isfinite(v.x), isfinite(v.y), isfinite(v.z));
        public static bool3 isnan(float3 v) => new bool3(isnan(v.x), isnan(v.y), isnan(v.z));
        public static float cmin(float3 v) => min(min(v.x, v.y), v.z);
        public static float cmax(float3 v) => max(max(v.x, v.y), v.z);
        public static float csum(float3 v) => v.x + v.y + v.z;

        // float4
        public static float4 abs(float4 v) => new float4(abs(v.x), abs(v.y), abs(v.z), abs(v.w));
        public static float4 min(float4 a, float4 b) => new float4(min(a.x, b.x), min(a.y, b.y), min(a.z, b.z), min(a.w, b.w));
        public static float4 max(float4 a, float4 b) => new float4(max(a.x, b.x), max(a.y, b.y), max(a.z, b.z), max(a.w, b.w));
        public static float4 lerp(float4 x, float4 y, float s) => x + s * (y - x);
        public static float dot(float4 a, float4 b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        public static float lengthsq(float4 v) => dot(v, v);
        public static float length(float4 v) => MathF.Sqrt(dot(v, v));
        public static float4 normalize(float4 v) => v * rsqrt(dot(v, v));
        public static bool4 isfinite(float4 v) => new bool4(isfinite(v.x), isfinite(v.y), isfinite(v.z), isfinite(v.w));

        // int vectors
        public static int2 abs(int2 v) => new int2(abs(v.x), abs(v.y));
        public static int2 min(int2 a, int2 b) => new int2(min(a.x, b.x), min(a.y, b.y));
        public static int2 max(int2 a, int2 b) => new int2(max(a.x, b.x), max(a.y, b.y));
        public static int2 clamp(int2 x, int2 a, int2 b) => max(a, min(b, x));
        public static int3 abs(int3 v) => new int3(abs(v.x), abs(v.y), abs(v.z));
        public static int3 min(int3 a, int3 b) => new int3(min(a.x, b.x), min(a.y, b.y), min(a.z, b.z));
        public static int3 max(int3 a, int3 b) => new int3(max(a.x, b.x), max(a.y, b.y), max(a.z, b.z));
        public static int3 clamp(int3 x, int3 a, int3 b) => max(a, min(b, x));

        // bool vectors
        public static bool all(bool2 v) => v.x && v.y;
        public static bool all(bool3 v) => v.x && v.y && v.z;
        public static bool all(bool4 v) => v.x && v.y && v.z && v.w;
        public static bool any(bool2 v) => v.x || v.y;
        public static bool any(bool3 v) => v.x || v.y || v.z;
        public static bool any(bool4 v) => v.x || v.y || v.z || v.w;

        // Directions (Unity's left-handed, y-up convention)
        public static float3 forward() => new float3(0f, 0f, 1f);
        public static float3 back() => new float3(0f, 0f, -1f);
        public static float3 up() => new float3(0f, 1f, 0f);
        public static float3 down() => new float3(0f, -1f, 0f);
        public static float3 right() => new float3(1f, 0f, 0f);
        public static float3 left() => new float3(-1f, 0f, 0f);
        public static float3 forward(quaternion q) => mul(q, forward());
        public static float3 up(quaternion q) => mul(q, up());
        public static float3 right(quaternion q) => mul(q, right());

        // Quaternions
        public static float dot(quaternion a, quaternion b) => dot(a.value, b.value);
        public static float length(quaternion q) => length(q.value);
        public static float lengthsq(quaternion q) => lengthsq(q.value);
        public static quaternion normalize(quaternion q) => new quaternion(q.value * rsqrt(dot(q.value, q.value)));
        public static quaternion normalizesafe(quaternion q) => normalizesafe(q, quaternion.identity);
        public static quaternion normalizesafe(quaternion q, quaternion defaultvalue)
        {
            float len = dot(q.value, q.value);
            return len > FLT_MIN_NORMAL && isfinite(len) ? new quaternion(q.value * rsqrt(len)) : defaultvalue;
        }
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

        public static quaternion nlerp(quaternion a, quaternion b, float t)
        {
            float4 bv = dot(a, b) < 0f ? -b.value : b.value;
            return normalize(new quaternion(lerp(a.value, bv, t)));
        }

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

        // Matrices
        public static float3 mul(float3x3 m, float3 v) => m.c0 * v.x + m.c1 * v.y + m.c2 * v.z;
        public static float3x3 mul(float3x3 a, float3x3 b) => new float3x3(mul(a, b.c0), mul(a, b.c1), mul(a, b.c2));
        public static float4 mul(float4x4 m, float4 v) => m.c0 * v.x + m.c1 * v.y + m.c2 * v.z + m.c3 * v.w;
        public static float4x4 mul(float4x4 a, float4x4 b) => new float4x4(mul(a, b.c0), mul(a, b.c1), mul(a, b.c2), mul(a, b.c3));
        public static float3 rotate(float4x4 m, float3 v) => (m.c0 * v.x + m.c1 * v.y + m.c2 * v.z).xyz;
        public static float3 transform(float4x4 m, float3 p) => (m.c0 * p.x + m.c1 * p.y + m.c2 * p.z + m.c3).xyz;

        public static float3x3 transpose(float3x3 m) =>
            new float3x3(new float3(m.c0.x, m.c1.x, m.c2.x), new float3(m.c0.y, m.c1.y, m.c2.y), new float3(m.c0.z, m.c1.z, m.c2.z));

        public static float4x4 transpose(float4x4 m) => new float4x4(
            new float4(m.c0.x, m.c1.x, m.c2.x, m.c3.x), new float4(m.c0.y, m.c1.y, m.c2.y, m.c3.y),
            new float4(m.c0.z, m.c1.z, m.c2.z, m.c3.z), new float4(m.c0.w, m.c1.w, m.c2.w, m.c3.w));

        public static float determinant(float3x3 m) => dot(m.c0, cross(m.c1, m.c2));

        public static float3x3 inverse(float3x3 m)
        {
            float3 r0 = cross(m.c1, m.c2), r1 = cross(m.c2, m.c0), r2 = cross(m.c0, m.c1);
            float invDet = 1f / dot(m.c0, r0);
            return transpose(new float3x3(r0 * invDet, r1 * invDet, r2 * invDet));
        }

        public static float determinant(float4x4 m)
        {
            float a00 = m.c0.x, a01 = m.c1.x, a02 = m.c2.x, a03 = m.c3.x;
            float a10 = m.c0.y, a11 = m.c1.y, a12 = m.c2.y, a13 = m.c3.y;
            float a20 = m.c0.z, a21 = m.c1.z, a22 = m.c2.z, a23 = m.c3.z;
            float a30 = m.c0.w, a31 = m.c1.w, a32 = m.c2.w, a33 = m.c3.w;
            return (a00 * a11 - a01 * a10) * (a22 * a33 - a23 * a32) - (a00 * a12 - a02 * a10) * (a21 * a33 - a23 * a31)
                 + (a00 * a13 - a03 * a10) * (a21 * a32 - a22 * a31) + (a01 * a12 - a02 * a11) * (a20 * a33 - a23 * a30)
                 - (a01 * a13 - a03 * a11) * (a20 * a32 - a22 * a30) + (a02 * a13 - a03 * a12) * (a20 * a31 - a21 * a30);
        }

        /// <summary>General 4x4 inverse by cofactors.</summary>
        public static float4x4 inverse(float4x4 m)
        {
            float a00 = m.c0.x, a01 = m.c1.x, a02 = m.c2.x, a03 = m.c3.x;
            float a10 = m.c0.y, a11 = m.c1.y, a12 = m.c2.y, a13 = m.c3.y;
            float a20 = m.c0.z, a21 = m.c1.z, a22 = m.c2.z, a23 = m.c3.z;
            float a30 = m.c0.w, a31 = m.c1.w, a32 = m.c2.w, a33 = m.c3.w;

            float b00 = a00 * a11 - a01 * a10, b01 = a00 * a12 - a02 * a10, b02 = a00 * a13 - a03 * a10;
            float b03 = a01 * a12 - a02 * a11, b04 = a01 * a13 - a03 * a11, b05 = a02 * a13 - a03 * a12;
            float b06 = a20 * a31 - a21 * a30, b07 = a20 * a32 - a22 * a30, b08 = a20 * a33 - a23 * a30;
            float b09 = a21 * a32 - a22 * a31, b10 = a21 * a33 - a23 * a31, b11 = a22 * a33 - a23 * a32;

            float invDet = 1f / (b00 * b11 - b01 * b10 + b02 * b09 + b03 * b08 - b04 * b07 + b05 * b06);

            return new float4x4(
                (a11 * b11 - a12 * b10 + a13 * b09) * invDet, (-a01 * b11 + a02 * b10 - a03 * b09) * invDet,
                (a31 * b05 - a32 * b04 + a33 * b03) * invDet, (-a21 * b05 + a22 * b04 - a23 * b03) * invDet,
                (-a10 * b11 + a12 * b08 - a13 * b07) * invDet, (a00 * b11 - a02 * b08 + a03 * b07) * invDet,
                (-a30 * b05 + a32 * b02 - a33 * b01) * invDet, (a20 * b05 - a22 * b02 + a23 * b01) * invDet,
                (a10 * b10 - a11 * b08 + a13 * b06) * invDet, (-a00 * b10 + a01 * b08 - a03 * b06) * invDet,
                (a30 * b04 - a31 * b02 + a33 * b00) * invDet, (-a20 * b04 + a21 * b02 - a23 * b00) * invDet,
                (-a10 * b09 + a11 * b07 - a12 * b06) * invDet, (a00 * b09 - a01 * b07 + a02 * b06) * invDet,
                (-a30 * b03 + a31 * b01 - a32 * b00) * invDet, (a20 * b03 - a21 * b01 + a22 * b00) * invDet);
        }

        /// <summary>Inverse of a matrix whose upper 3x3 is orthonormal (rotation and translation only).</summary>
        public static float4x4 fastinverse(float4x4 m)
        {
            float3x3 rt = transpose(new float3x3(m));
            return new float4x4(rt, -mul(rt, m.c3.xyz));
        }

        // RigidTransform
        public static RigidTransform mul(RigidTransform a, RigidTransform b) => new RigidTransform(mul(a.rot, b.rot), mul(a.rot, b.pos) + a.pos);
        public static RigidTransform inverse(RigidTransform t)
        {
            quaternion invRot = inverse(t.rot);
            return new RigidTransform(invRot, -mul(invRot, t.pos));
        }
        public static float3 rotate(RigidTransform t, float3 v) => mul(t.rot, v);
        public static float3 transform(RigidTransform t, float3 p) => mul(t.rot, p) + t.pos;
        public static float4 mul(RigidTransform t, float4 v) => new float4(mul(t.rot, v.xyz) + t.pos * v.w, v.w);
    }
}
