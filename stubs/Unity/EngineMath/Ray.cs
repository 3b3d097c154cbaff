// Engine stand-in: UnityEngine Ray (an origin and a unit direction).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Ray : IFormattable
    {
        Vector3 m_Origin;
        /// <summary>
        /// Unity reads these through origin and direction; here only ToString shows them.
        /// </summary>
        Vector3 m_Direction;

        /// <summary>The direction is normalized.</summary>
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public override string ToString() => ToString(null, null);
        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format)) format = "F2";
            formatProvider ??= CultureInfo.InvariantCulture.NumberFormat;
            return $"Origin: {m_Origin.ToString(format, formatProvider)}, Dir: {m_Direction.ToString(format, formatProvider)}";
        }
    }
}
