// Engine stand-in: Unity.Mathematics bool3 (component-wise comparison results).
using System;

namespace Unity.Mathematics
{
    [Serializable]
    public struct bool3 : IEquatable<bool3>
    {
        public bool x;
        public bool y;
        public bool z;

        public bool3(bool x, bool y, bool z) { this.x = x; this.y = y; this.z = z; }

        public bool Equals(bool3 other) => x == other.x && y == other.y && z == other.z;
        public override bool Equals(object obj) => obj is bool3 o && Equals(o);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"bool3({x}, {y}, {z})";
    }
}
