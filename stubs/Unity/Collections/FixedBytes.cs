// Engine stand-in: Unity.Collections fixed byte buffers that hold the contents of FixedString*Bytes and FixedList*Bytes.
using System.Runtime.CompilerServices;

namespace Unity.Collections
{
    [InlineArray(30)] internal struct FixedBytes30 { private byte element; }
    [InlineArray(62)] internal struct FixedBytes62 { private byte element; }
    [InlineArray(126)] internal struct FixedBytes126 { private byte element; }
    [InlineArray(510)] internal struct FixedBytes510 { private byte element; }
}
