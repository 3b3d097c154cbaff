// Engine stand-in: Unity.Burst.Intrinsics v128, the 128-bit value that SIMD intrinsics work on (its lanes as views of one 16-byte value).
using System.Runtime.InteropServices;

namespace Unity.Burst.Intrinsics
{
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public struct v128
    {
        [FieldOffset(0)] public int SInt0;
        [FieldOffset(4)] public int SInt1;
        [FieldOffset(8)] public int SInt2;
        [FieldOffset(12)] public int SInt3;
        [FieldOffset(0)] public uint UInt0;
        [FieldOffset(4)] public uint UInt1;
        [FieldOffset(8)] public uint UInt2;
        [FieldOffset(12)] public uint UInt3;
        [FieldOffset(0)] public float Float0;
        [FieldOffset(4)] public float Float1;
        [FieldOffset(8)] public float Float2;
        [FieldOffset(12)] public float Float3;
        [FieldOffset(0)] public ulong ULong0;
        [FieldOffset(8)] public ulong ULong1;
        [FieldOffset(0)] public double Double0;
        [FieldOffset(8)] public double Double1;

        public v128(int v) : this(v, v, v, v) { }

        public v128(float f) : this(f, f, f, f) { }

        public v128(int a, int b, int c, int d)
        {
            this = default;
            SInt0 = a; SInt1 = b; SInt2 = c; SInt3 = d;
        }

        public v128(float a, float b, float c, float d)
        {
            this = default;
            Float0 = a; Float1 = b; Float2 = c; Float3 = d;
        }

        public v128(ulong a, ulong b)
        {
            this = default;
            ULong0 = a; ULong1 = b;
        }

        public v128(double a, double b)
        {
            this = default;
            Double0 = a; Double1 = b;
        }
    }
}
