// Engine stand-in: Unity.Mathematics RigidTransform (rotation and translation).
using System;

namespace Unity.Mathematics
{
    /// <summary>
    /// Pairs a rotation with a translation, and two values are equal only when both parts compare
    /// equal.
    /// </summary>
    [Serializable]
    public struct RigidTransform : IEquatable<RigidTransform>
    {
        public quaternion rot;
        public float3 pos;

        public static readonly RigidTransform identity = new RigidTransform(quaternion.identity, float3.zero);

        public RigidTransform(quaternion rotation, float3 translation) { rot = rotation; pos = translation; }

        public bool Equals(RigidTransform other) => rot.Equals(other.rot) && pos.Equals(other.pos);
        public override bool Equals(object obj) => obj is RigidTransform o && Equals(o);
        public override int GetHashCode() => HashCode.Combine(rot, pos);
        public override string ToString() => $"RigidTransform({rot}, {pos})";
    }
}
