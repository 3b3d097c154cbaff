// Engine stand-in: Unity.Collections FixedList512Bytes<T>: unmanaged lists stored
// inside the struct (a ushort length, then the elements), capacity = (size - 2 - alignment padding) / sizeof(T).
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Unity.Collections.LowLevel.Unsafe;

namespace Unity.Collections
{
    internal static class FixedList
    {
        // Elements start after the length, padded so that T is aligned (at most 8 bytes from the struct start).
        internal static int PaddingBytes<T>() where T : unmanaged => Math.Max(0, Math.Min(6, UnsafeUtility.AlignOf<T>() - 2));

        internal static int Capacity<T>(int bufferBytes) where T : unmanaged => (bufferBytes - PaddingBytes<T>()) / UnsafeUtility.SizeOf<T>();

        internal static Span<T> Elements<T>(Span<byte> buffer) where T : unmanaged =>
            MemoryMarshal.Cast<byte, T>(buffer.Slice(PaddingBytes<T>())).Slice(0, Capacity<T>(buffer.Length));

        internal static void CheckIndex(int index, int length)
        {
            if ((uint)index >= (uint)length)
                throw new IndexOutOfRangeException($"Index {index} is out of range of '{length}' Length.");
        }

        internal static void CheckCapacity(int length, int capacity)
        {
            if ((uint)length > (uint)capacity)
                throw new IndexOutOfRangeException($"Length {length} is out of range of '{capacity}' Capacity.");
        }
    }

    public struct FixedList512Bytes<T> where T : unmanaged
    {
        internal ushort length;
        internal FixedBytes510 buffer;

        [UnscopedRef] internal Span<T> Elements => FixedList.Elements<T>(buffer);

        public readonly int Length => length;

        public readonly int Capacity => FixedList.Capacity<T>(510);

        public T this[int index]
        {
            get { FixedList.CheckIndex(index, length); return Elements[index]; }
            set { FixedList.CheckIndex(index, length); Elements[index] = value; }
        }

        public void Add(in T item)
        {
            FixedList.CheckCapacity(length + 1, Capacity);
            Elements[length++] = item;
        }

        /// <summary>Removes the element at index; the later elements move down one place.</summary>
        public void RemoveAt(int index)
        {
            FixedList.CheckIndex(index, length);
            Elements.Slice(index + 1, length - index - 1).CopyTo(Elements.Slice(index));
            length--;
        }
    }
}
