// Engine stand-in: shared UTF-8 work behind Unity.Collections FixedString*Bytes (copy, decode, hash, compare).
using System;
using System.Text;

namespace Unity.Collections
{
    internal static class FixedStringUtility
    {
        // Writes source as UTF-8 into dest (cleared first) and returns the byte count.
        // Like Unity, text longer than the capacity is an ArgumentException.
        internal static ushort Encode(Span<byte> dest, int capacity, string source, string typeName)
        {
            dest.Clear();
            if (string.IsNullOrEmpty(source)) return 0;
            int count = Encoding.UTF8.GetByteCount(source);
            if (count > capacity)
                throw new ArgumentException($"Text of {count} UTF-8 bytes does not fit in {typeName} (at most {capacity} bytes): \"{source}\"");
            Encoding.UTF8.GetBytes(source, dest);
            return (ushort)count;
        }

        internal static ushort Copy(Span<byte> dest, int capacity, ReadOnlySpan<byte> source, string typeName)
        {
            if (source.Length > capacity)
                throw new ArgumentException($"Text of {source.Length} UTF-8 bytes does not fit in {typeName} (at most {capacity} bytes).");
            dest.Clear();
            source.CopyTo(dest);
            return (ushort)source.Length;
        }

        internal static ushort Resize(Span<byte> buffer, int capacity, int oldLength, int newLength)
        {
            if ((uint)newLength > (uint)capacity)
                throw new ArgumentOutOfRangeException(nameof(newLength), $"Length {newLength} is outside 0..{capacity}.");
            if (newLength < oldLength) buffer.Slice(newLength, oldLength - newLength).Clear();
            return (ushort)newLength;
        }

        internal static string Decode(ReadOnlySpan<byte> utf8) => Encoding.UTF8.GetString(utf8);

        // FNV-1a over the UTF-8 bytes: the same text hashes the same in every process.
        internal static int Hash(ReadOnlySpan<byte> utf8)
        {
            uint hash = 2166136261;
            foreach (byte b in utf8) hash = (hash ^ b) * 16777619;
            return (int)hash;
        }

        internal static int Compare(ReadOnlySpan<byte> a, ReadOnlySpan<byte> b) => a.SequenceCompareTo(b);
    }
}
