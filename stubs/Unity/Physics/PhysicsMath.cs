// Engine stand-in: internal vector and pose helpers for the Unity.Physics stand-in (not a Unity API).
using System;
using Unity.Mathematics;

namespace Unity.Physics
{
    internal static class PhysicsMath
    {
        public static float Dot(float3 a, float3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float3 Cross(float3 a, float3 b) => new float3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Length(float3 v) => MathF.Sqrt(Dot(v, v));

        /// <summary>
        /// A vector of length 1e-12 or less comes back unchanged here, while math.normalize in
        /// Unity.Mathematics gives NaN for a zero vector.
        /// </summary>
        public static float3 Normalize(float3 v)
        {
            float l = Length(v);
            return l > 1e-12f ? v / l : v;
        }

        // A zero quaternion (a default LocalTransform) counts as no rotation.
        static float4 Q(quaternion q) => q.value.x == 0f && q.value.y == 0f && q.value.z == 0f && q.value.w == 0f ? new float4(0f, 0f, 0f, 1f) : q.value;

        public static float3 Rotate(quaternion q, float3 v)
        {
            float4 r = Q(q);
            var u = new float3(r.x, r.y, r.z);
            float3 t = 2f * Cross(u, v);
            return v + r.w * t + Cross(u, t);
        }

        public static float3 InverseRotate(quaternion q, float3 v)
        {
            float4 r = Q(q);
            return Rotate(new quaternion(-r.x, -r.y, -r.z, r.w), v);
        }

        public static quaternion Mul(quaternion a, quaternion b)
        {
            float4 p = Q(a), q = Q(b);
            return new quaternion(
                p.w * q.x + p.x * q.w + p.y * q.z - p.z * q.y,
                p.w * q.y - p.x * q.z + p.y * q.w + p.z * q.x,
                p.w * q.z + p.x * q.y - p.y * q.x + p.z * q.w,
                p.w * q.w - p.x * q.x - p.y * q.y - p.z * q.z);
        }

        /// <summary>
        /// A zero quaternion comes back as the identity here, while math.normalize in
        /// Unity.Mathematics gives NaN for it.
        /// </summary>
        public static quaternion NormalizeQ(quaternion q)
        {
            float4 r = Q(q);
            float l = MathF.Sqrt(r.x * r.x + r.y * r.y + r.z * r.z + r.w * r.w);
            return new quaternion(r.x / l, r.y / l, r.z / l, r.w / l);
        }

        /// <summary>The rotation by |v| radians about v.</summary>
        public static quaternion FromRotationVector(float3 v)
        {
            float angle = Length(v);
            if (angle < 1e-9f) return quaternion.identity;
            float3 axis = v / angle;
            float s = MathF.Sin(angle * 0.5f);
            return new quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(angle * 0.5f));
        }
    }

    /// <summary>Where a body stands: position, rotation and uniform scale, as LocalTransform gives them.</summary>
    internal struct BodyPose
    {
        public float3 Position;
        public quaternion Rotation;
        public float Scale;

        public float3 ToWorld(float3 local) => Position + PhysicsMath.Rotate(Rotation, local * Scale);
        public float3 ToLocal(float3 world) => PhysicsMath.InverseRotate(Rotation, world - Position) / Scale;
        public float3 DirectionToWorld(float3 local) => PhysicsMath.Rotate(Rotation, local);
    }
}
