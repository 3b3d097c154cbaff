// Engine stand-in: Unity.Collections FixedString32Bytes/64Bytes/128Bytes: unmanaged UTF-8 strings of fixed size
// (a ushort byte length and the bytes, one kept for the terminating zero), so they copy as bytes.
using System;

namespace Unity.Collections
{
    public struct FixedString32Bytes : IEquatable<FixedString32Bytes>, IComparable<FixedString32Bytes>
    {
        internal ushort utf8LengthInBytes;
        internal FixedBytes30 bytes;

        public FixedString32Bytes(string source)
        {
            this = default;
            utf8LengthInBytes = FixedStringUtility.Encode(bytes, 29, source, nameof(FixedString32Bytes));
        }

        internal static ReadOnlySpan<byte> Utf8(in FixedString32Bytes s) => ((ReadOnlySpan<byte>)s.bytes).Slice(0, s.utf8LengthInBytes);

        public override string ToString() => FixedStringUtility.Decode(Utf8(in this));

        public override int GetHashCode() => FixedStringUtility.Hash(Utf8(in this));

        public bool Equals(FixedString32Bytes other) => Utf8(in this).SequenceEqual(Utf8(in other));

        public override bool Equals(object obj) => obj switch
        {
            FixedString32Bytes o => Equals(o),
            string str => ToString() == str,
            FixedString64Bytes o => Utf8(in this).SequenceEqual(FixedString64Bytes.Utf8(in o)),
            FixedString128Bytes o => Utf8(in this).SequenceEqual(FixedString128Bytes.Utf8(in o)),
            _ => false
        };

        public int CompareTo(FixedString32Bytes other) => FixedStringUtility.Compare(Utf8(in this), Utf8(in other));
    }

    public struct FixedString64Bytes : IEquatable<FixedString64Bytes>, IComparable<FixedString64Bytes>
    {
        internal ushort utf8LengthInBytes;
        internal FixedBytes62 bytes;

        public FixedString64Bytes(string source)
        {
            this = default;
            utf8LengthInBytes = FixedStringUtility.Encode(bytes, 61, source, nameof(FixedString64Bytes));
        }

        internal static ReadOnlySpan<byte> Utf8(in FixedString64Bytes s) => ((ReadOnlySpan<byte>)s.bytes).Slice(0, s.utf8LengthInBytes);

        public int Length
        {
            readonly get => utf8LengthInBytes;
            // Shrinking clears the bytes that were dropped, so growing the length again shows
            // zeros; Unity's setter only writes a terminating zero at the new length, so earlier
            // bytes past that point can show again.
            set => utf8LengthInBytes = FixedStringUtility.Resize(bytes, 61, utf8LengthInBytes, value);
        }

        public readonly bool IsEmpty => utf8LengthInBytes == 0;

        public override string ToString() => FixedStringUtility.Decode(Utf8(in this));

        public override int GetHashCode() => FixedStringUtility.Hash(Utf8(in this));

        public bool Equals(FixedString64Bytes other) => Utf8(in this).SequenceEqual(Utf8(in other));

        public override bool Equals(object obj) => obj switch
        {
            FixedString64Bytes o => Equals(o),
            string str => ToString() == str,
            FixedString32Bytes o => Utf8(in this).SequenceEqual(FixedString32Bytes.Utf8(in o)),
            FixedString128Bytes o => Utf8(in this).SequenceEqual(FixedString128Bytes.Utf8(in o)),
            _ => false
        };

        public int CompareTo(FixedString64Bytes other) => FixedStringUtility.Compare(Utf8(in this), Utf8(in other));

        public static bool operator ==(in FixedString64Bytes a, in FixedString64Bytes b) => Utf8(in a).SequenceEqual(Utf8(in b));

        public static bool operator !=(in FixedString64Bytes a, in FixedString64Bytes b) => !(a == b);

        public static implicit operator FixedString64Bytes(string b) => new FixedString64Bytes(b);

        public static implicit operator FixedString128Bytes(in FixedString64Bytes fs) => new FixedString128Bytes(in fs);
    }

    public struct FixedString128Bytes : IEquatable<FixedString128Bytes>, IComparable<FixedString128Bytes>
    {
        internal ushort utf8LengthInBytes;
        internal FixedBytes126 bytes;

        public FixedString128Bytes(string source)
        {
            this = default;
            utf8LengthInBytes = FixedStringUtility.Encode(bytes, 125, source, nameof(FixedString128Bytes));
        }

        public FixedString128Bytes(in FixedString64Bytes other)
        {
            this = default;
            utf8LengthInBytes = FixedStringUtility.Copy(bytes, 125, FixedString64Bytes.Utf8(in other), nameof(FixedString128Bytes));
        }

        internal static ReadOnlySpan<byte> Utf8(in FixedString128Bytes s) => ((ReadOnlySpan<byte>)s.bytes).Slice(0, s.utf8LengthInBytes);

        public int Length
        {
            readonly get => utf8LengthInBytes;
            set => utf8LengthInBytes = FixedStringUtility.Resize(bytes, 125, utf8LengthInBytes, value);
        }

        public override string ToString() => FixedStringUtility.Decode(Utf8(in this));

        public override int GetHashCode() => FixedStringUtility.Hash(Utf8(in this));

        public bool Equals(FixedString128Bytes other) => Utf8(in this).SequenceEqual(Utf8(in other));

        public override bool Equals(object obj) => obj switch
        {
            FixedString128Bytes o => Equals(o),
            string str => ToString() == str,
            FixedString32Bytes o => Utf8(in this).SequenceEqual(FixedString32Bytes.Utf8(in o)),
            FixedString64Bytes o => Utf8(in this).SequenceEqual(FixedString64Bytes.Utf8(in o)),
            _ => false
        };

        public int CompareTo(FixedString128Bytes other) => FixedStringUtility.Compare(Utf8(in this), Utf8(in other));

        public static implicit operator FixedString128Bytes(string b) => new FixedString128Bytes(b);
    }
}
