// Engine stand-in: Unity.Collections FixedList32Bytes/64Bytes/128Bytes/512Bytes/4096Bytes<T>: unmanaged lists stored
// inside the struct (a ushort length, then the elements), capacity = (size - 2 - alignment padding) / sizeof(T).
using System;
using System.Collections;
using System.Collections.Generic;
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

    public struct FixedList32Bytes<T> : IEnumerable<T>, IEquatable<FixedList32Bytes<T>> where T : unmanaged
    {
        internal ushort length;
        internal FixedBytes30 buffer;

        [UnscopedRef] internal Span<T> Elements => FixedList.Elements<T>(buffer);

        public int Length
        {
            readonly get => length;
            set { FixedList.CheckCapacity(value, Capacity); length = (ushort)value; }
        }

        public readonly int Capacity => FixedList.Capacity<T>(30);

        public readonly bool IsEmpty => length == 0;

        public T this[int index]
        {
            get { FixedList.CheckIndex(index, length); return Elements[index]; }
            set { FixedList.CheckIndex(index, length); Elements[index] = value; }
        }

        [UnscopedRef]
        public ref T ElementAt(int index)
        {
            FixedList.CheckIndex(index, length);
            return ref Elements[index];
        }

        public void Add(in T item)
        {
            FixedList.CheckCapacity(length + 1, Capacity);
            Elements[length++] = item;
        }

        public void RemoveAt(int index)
        {
            FixedList.CheckIndex(index, length);
            Span<T> items = Elements;
            items.Slice(index + 1, length - index - 1).CopyTo(items.Slice(index));
            items[--length] = default;
        }

        public void RemoveAtSwapBack(int index)
        {
            FixedList.CheckIndex(index, length);
            Span<T> items = Elements;
            items[index] = items[length - 1];
            items[--length] = default;
        }

        public void Clear()
        {
            Elements.Slice(0, length).Clear();
            length = 0;
        }

        public int IndexOf(T item)
        {
            Span<T> items = Elements;
            for (int i = 0; i < length; i++)
                if (EqualityComparer<T>.Default.Equals(items[i], item)) return i;
            return -1;
        }

        public bool Contains(T item) => IndexOf(item) >= 0;

        public T[] ToArray() => Elements.Slice(0, length).ToArray();

        public bool Equals(FixedList32Bytes<T> other) =>
            MemoryMarshal.AsBytes(Elements.Slice(0, length)).SequenceEqual(MemoryMarshal.AsBytes(other.Elements.Slice(0, other.length)));

        public override bool Equals(object obj) => obj is FixedList32Bytes<T> other && Equals(other);

        public override int GetHashCode() => FixedStringUtility.Hash(MemoryMarshal.AsBytes(Elements.Slice(0, length)));

        public static bool operator ==(in FixedList32Bytes<T> a, in FixedList32Bytes<T> b) => a.Equals(b);

        public static bool operator !=(in FixedList32Bytes<T> a, in FixedList32Bytes<T> b) => !a.Equals(b);

        public Enumerator GetEnumerator() => new Enumerator(this);

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public struct Enumerator : IEnumerator<T>
        {
            FixedList32Bytes<T> list;
            int index;

            public Enumerator(in FixedList32Bytes<T> list)
            {
                this.list = list;
                index = -1;
            }

            public bool MoveNext() => ++index < list.length;

            public void Reset() => index = -1;

            public T Current => list[index];

            object IEnumerator.Current => Current;

            public void Dispose() { }
        }
    }

    public struct FixedList64Bytes<T> : IEnumerable<T>, IEquatable<FixedList64Bytes<T>> where T : unmanaged
    {
        internal ushort length;
        internal FixedBytes62 buffer;

        [UnscopedRef] internal Span<T> Elements => FixedList.Elements<T>(buffer);

        public int Length
        {
            readonly get => length;
            set { FixedList.CheckCapacity(value, Capacity); length = (ushort)value; }
        }

        public readonly int Capacity => FixedList.Capacity<T>(62);

        public readonly bool IsEmpty => length == 0;

        public T this[int index]
        {
            get { FixedList.CheckIndex(index, length); return Elements[index]; }
            set { FixedList.CheckIndex(index, length); Elements[index] = value; }
        }

        [UnscopedRef]
        public ref T ElementAt(int index)
        {
            FixedList.CheckIndex(index, length);
            return ref Elements[index];
        }

        public void Add(in T item)
        {
            FixedList.CheckCapacity(length + 1, Capacity);
            Elements[length++] = item;
        }

        public void RemoveAt(int index)
        {
            FixedList.CheckIndex(index, length);
            Span<T> items = Elements;
            items.Slice(index + 1, length - index - 1).CopyTo(items.Slice(index));
            items[--length] = default;
        }

        public void RemoveAtSwapBack(int index)
        {
            FixedList.CheckIndex(index, length);
            Span<T> items = Elements;
            items[index] = items[length - 1];
            items[--length] = default;
        }

        public void Clear()
        {
            Elements.Slice(0, length).Clear();
            length = 0;
        }

        public int IndexOf(T item)
        {
            Span<T> items = Elements;
            for (int i = 0; i < length; i++)
                if (EqualityComparer<T>.Default.Equals(items[i], item)) return i;
            return -1;
        }

        public bool Contains(T item) => IndexOf(item) >= 0;

        public T[] ToArray() => Elements.Slice(0, length).ToArray();

        public bool Equals(FixedList64Bytes<T> other) =>
            MemoryMarshal.AsBytes(Elements.Slice(0, length)).SequenceEqual(MemoryMarshal.AsBytes(other.Elements.Slice(0, other.length)));

        public override bool Equals(object obj) => obj is FixedList64Bytes<T> other && Equals(other);

        public override int GetHashCode() => FixedStringUtility.Hash(MemoryMarshal.AsBytes(Elements.Slice(0, length)));

        public static bool operator ==(in FixedList64Bytes<T> a, in FixedList64Bytes<T> b) => a.Equals(b);

        public static bool operator !=(in FixedList64Bytes<T> a, in FixedList64Bytes<T> b) => !a.Equals(b);

        public Enumerator GetEnumerator() => new Enumerator(this);

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public struct Enumerator : IEnumerator<T>
        {
            FixedList64Bytes<T> list;
            int index;

            public Enumerator(in FixedList64Bytes<T> list)
            {
                this.list = list;
                index = -1;
            }

            public bool MoveNext() => ++index < list.length;

            public void Reset() => index = -1;

            public T Current => list[index];

            object IEnumerator.Current => Current;

            public void Dispose() { }
        }
    }

    public struct FixedList128Bytes<T> : IEnumerable<T>, IEquatable<FixedList128Bytes<T>> where T : unmanaged
    {
        internal ushort length;
        internal FixedBytes126 buffer;

        [UnscopedRef] internal Span<T> Elements => FixedList.Elements<T>(buffer);

        public int Length
        {
            readonly get => length;
            set { FixedList.CheckCapacity(value, Capacity); length = (ushort)value; }
        }

        public readonly int Capacity => FixedList.Capacity<T>(126);

        public readonly bool IsEmpty => length == 0;

        public T this[int index]
        {
            get { FixedList.CheckIndex(index, length); return Elements[index]; }
            set { FixedList.CheckIndex(index, length); Elements[index] = value; }
        }

        [UnscopedRef]
        public ref T ElementAt(int index)
        {
            FixedList.CheckIndex(index, length);
            return ref Elements[index];
        }

        public void Add(in T item)
        {
            FixedList.CheckCapacity(length + 1, Capacity);
            Elements[length++] = item;
        }

        public void RemoveAt(int index)
        {
            FixedList.CheckIndex(index, length);
            Span<T> items = Elements;
            items.Slice(index + 1, length - index - 1).CopyTo(items.Slice(index));
            items[--length] = default;
        }

        public void RemoveAtSwapBack(int index)
        {
            FixedList.CheckIndex(index, length);
            Span<T> items = Elements;
            items[index] = items[length - 1];
            items[--length] = default;
        }

        public void Clear()
        {
            Elements.Slice(0, length).Clear();
            length = 0;
        }

        public int IndexOf(T item)
        {
            Span<T> items = Elements;
            for (int i = 0; i < length; i++)
                if (EqualityComparer<T>.Default.Equals(items[i], item)) return i;
            return -1;
        }

        public bool Contains(T item) => IndexOf(item) >= 0;

        public T[] ToArray() => Elements.Slice(0, length).ToArray();

        public bool Equals(FixedList128Bytes<T> other) =>
            MemoryMarshal.AsBytes(Elements.Slice(0, length)).SequenceEqual(MemoryMarshal.AsBytes(other.Elements.Slice(0, other.length)));

        public override bool Equals(object obj) => obj is FixedList128Bytes<T> other && Equals(other);

        public override int GetHashCode() => FixedStringUtility.Hash(MemoryMarshal.AsBytes(Elements.Slice(0, length)));

        public static bool operator ==(in FixedList128Bytes<T> a, in FixedList128Bytes<T> b) => a.Equals(b);

        public static bool operator !=(in FixedList128Bytes<T> a, in FixedList128Bytes<T> b) => !a.Equals(b);

        public Enumerator GetEnumerator() => new Enumerator(this);

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public struct Enumerator : IEnumerator<T>
        {
            FixedList128Bytes<T> list;
            int index;

            public Enumerator(in FixedList128Bytes<T> list)
            {
                this.list = list;
                index = -1;
            }

            public bool MoveNext() => ++index < list.length;

            public void Reset() => index = -1;

            public T Current => list[index];

            object IEnumerator.Current => Current;

            public void Dispose() { }
        }
    }

    public struct FixedList512Bytes<T> : IEnumerable<T>, IEquatable<FixedList512Bytes<T>> where T : unmanaged
    {
        internal ushort length;
        internal FixedBytes510 buffer;

        [UnscopedRef] internal Span<T> Elements => FixedList.Elements<T>(buffer);

        public int Length
        {
            readonly get => length;
            set { FixedList.CheckCapacity(value, Capacity); length = (ushort)value; }
        }

        public readonly int Capacity => FixedList.Capacity<T>(510);

        public readonly bool IsEmpty => length == 0;

        public T this[int index]
        {
            get { FixedList.CheckIndex(index, length); return Elements[index]; }
            set { FixedList.CheckIndex(index, length); Elements[index] = value; }
        }

        [UnscopedRef]
        public ref T ElementAt(int index)
        {
            FixedList.CheckIndex(index, length);
            return ref Elements[index];
        }

        public void Add(in T item)
        {
            FixedList.CheckCapacity(length + 1, Capacity);
            Elements[length++] = item;
        }

        public void RemoveAt(int index)
        {
            FixedList.CheckIndex(index, length);
            Span<T> items = Elements;
            items.Slice(index + 1, length - index - 1).CopyTo(items.Slice(index));
            items[--length] = default;
        }

        public void RemoveAtSwapBack(int index)
        {
            FixedList.CheckIndex(index, length);
            Span<T> items = Elements;
            items[index] = items[length - 1];
            items[--length] = default;
        }

        public void Clear()
        {
            Elements.Slice(0, length).Clear();
            length = 0;
        }

        public int IndexOf(T item)
        {
            Span<T> items = Elements;
            for (int i = 0; i < length; i++)
                if (EqualityComparer<T>.Default.Equals(items[i], item)) return i;
            return -1;
        }

        public bool Contains(T item) => IndexOf(item) >= 0;

        public T[] ToArray() => Elements.Slice(0, length).ToArray();

        public bool Equals(FixedList512Bytes<T> other) =>
            MemoryMarshal.AsBytes(Elements.Slice(0, length)).SequenceEqual(MemoryMarshal.AsBytes(other.Elements.Slice(0, other.length)));

        public override bool Equals(object obj) => obj is FixedList512Bytes<T> other && Equals(other);

        public override int GetHashCode() => FixedStringUtility.Hash(MemoryMarshal.AsBytes(Elements.Slice(0, length)));

        public static bool operator ==(in FixedList512Bytes<T> a, in FixedList512Bytes<T> b) => a.Equals(b);

        public static bool operator !=(in FixedList512Bytes<T> a, in FixedList512Bytes<T> b) => !a.Equals(b);

        public Enumerator GetEnumerator() => new Enumerator(this);

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public struct Enumerator : IEnumerator<T>
        {
            FixedList512Bytes<T> list;
            int index;

            public Enumerator(in FixedList512Bytes<T> list)
            {
                this.list = list;
                index = -1;
            }

            public bool MoveNext() => ++index < list.length;

            public void Reset() => index = -1;

            public T Current => list[index];

            object IEnumerator.Current => Current;

            public void Dispose() { }
        }
    }

    public struct FixedList4096Bytes<T> : IEnumerable<T>, IEquatable<FixedList4096Bytes<T>> where T : unmanaged
    {
        internal ushort length;
        internal FixedBytes4094 buffer;

        [UnscopedRef] internal Span<T> Elements => FixedList.Elements<T>(buffer);

        public int Length
        {
            readonly get => length;
            set { FixedList.CheckCapacity(value, Capacity); length = (ushort)value; }
        }

        public readonly int Capacity => FixedList.Capacity<T>(4094);

        public readonly bool IsEmpty => length == 0;

        public T this[int index]
        {
            get { FixedList.CheckIndex(index, length); return Elements[index]; }
            set { FixedList.CheckIndex(index, length); Elements[index] = value; }
        }

        [UnscopedRef]
        public ref T ElementAt(int index)
        {
            FixedList.CheckIndex(index, length);
            return ref Elements[index];
        }

        public void Add(in T item)
        {
            FixedList.CheckCapacity(length + 1, Capacity);
            Elements[length++] = item;
        }

        public void RemoveAt(int index)
        {
            FixedList.CheckIndex(index, length);
            Span<T> items = Elements;
            items.Slice(index + 1, length - index - 1).CopyTo(items.Slice(index));
            items[--length] = default;
        }

        public void RemoveAtSwapBack(int index)
        {
            FixedList.CheckIndex(index, length);
            Span<T> items = Elements;
            items[index] = items[length - 1];
            items[--length] = default;
        }

        public void Clear()
        {
            Elements.Slice(0, length).Clear();
            length = 0;
        }

        public int IndexOf(T item)
        {
            Span<T> items = Elements;
            for (int i = 0; i < length; i++)
                if (EqualityComparer<T>.Default.Equals(items[i], item)) return i;
            return -1;
        }

        public bool Contains(T item) => IndexOf(item) >= 0;

        public T[] ToArray() => Elements.Slice(0, length).ToArray();

        public bool Equals(FixedList4096Bytes<T> other) =>
            MemoryMarshal.AsBytes(Elements.Slice(0, length)).SequenceEqual(MemoryMarshal.AsBytes(other.Elements.Slice(0, other.length)));

        public override bool Equals(object obj) => obj is FixedList4096Bytes<T> other && Equals(other);

        public override int GetHashCode() => FixedStringUtility.Hash(MemoryMarshal.AsBytes(Elements.Slice(0, length)));

        public static bool operator ==(in FixedList4096Bytes<T> a, in FixedList4096Bytes<T> b) => a.Equals(b);

        public static bool operator !=(in FixedList4096Bytes<T> a, in FixedList4096Bytes<T> b) => !a.Equals(b);

        public Enumerator GetEnumerator() => new Enumerator(this);

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public struct Enumerator : IEnumerator<T>
        {
            FixedList4096Bytes<T> list;
            int index;

            public Enumerator(in FixedList4096Bytes<T> list)
            {
                this.list = list;
                index = -1;
            }

            public bool MoveNext() => ++index < list.length;

            public void Reset() => index = -1;

            public T Current => list[index];

            object IEnumerator.Current => Current;

            public void Dispose() { }
        }
    }
}
