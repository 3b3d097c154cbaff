// Engine stand-in: Unity.Mathematics float2 (only what the game calls).
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Unity.Mathematics
{
    [Serializable, JsonObject(MemberSerialization.Fields)]
    public partial struct float2 : IEquatable<float2>, IFormattable
    {
        public float x;
        public float y;

        public float2(float x, float y) { this.x = x; this.y = y; }

        public bool Equals(float2 other) => x == other.x && y == other.y;
        public override bool Equals(object obj) => obj is float2 o && Equals(o);
        public override int GetHashCode() => HashCode.Combine(x, y);
        /// <summary>
        /// Formats with the invariant culture, where Unity's parameterless ToString uses the
        /// current culture.
        /// </summary>
        public override string ToString() => ToString(null, CultureInfo.InvariantCulture);
        public string ToString(string format, IFormatProvider formatProvider) =>
            $"float2({x.ToString(format, formatProvider)}f, {y.ToString(format, formatProvider)}f)";
    }
}
