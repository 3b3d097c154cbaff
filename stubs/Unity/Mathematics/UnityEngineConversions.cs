// Engine stand-in: the implicit conversions between Unity.Mathematics and UnityEngine value types, all in one place.
#pragma warning disable CS8981 // Unity.Mathematics type names are lower case.
using UnityEngine;

namespace Unity.Mathematics
{
    public partial struct float3
    {
        public static implicit operator Vector3(float3 v) => new Vector3(v.x, v.y, v.z);
        public static implicit operator float3(Vector3 v) => new float3(v.x, v.y, v.z);
    }

    public partial struct quaternion
    {
        public static implicit operator Quaternion(quaternion q) => new Quaternion(q.value.x, q.value.y, q.value.z, q.value.w);
        public static implicit operator quaternion(Quaternion q) => new quaternion(q.x, q.y, q.z, q.w);
    }
}
