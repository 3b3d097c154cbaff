// Engine stand-in: Unity.Burst.Intrinsics namespace (the game only imports it and Unity.Burst; this type keeps both).
using System.Runtime.InteropServices;

namespace Unity.Burst.Intrinsics
{
    /// <summary>The 16-byte value SIMD intrinsics work on; the game uses none of its lanes.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public struct v128 { }
}
