// Engine stand-in: Unity.Entities DynamicBuffer over a growable managed array.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Unity.Entities
{
    internal sealed class BufferData<T> : IDeepCopy
    {
        public T[] Items = new T[8];
        public int Length;
        public void Clear() => Length = 0;
        public void Reserve(int n) { if (n > Items.Length) Array.Resize(ref Items, Math.Max(n, Items.Length * 2)); }
        public object DeepCopy() => new BufferData<T> { Items = (T[])Items.Clone(), Length = Length };
    }

    /// <summary>
    /// Wraps the BufferData object itself, so a buffer taken earlier keeps working after structural
    /// changes, even after its component is removed; in Unity such a buffer is invalidated and
    /// throws when safety checks are on.
    /// </summary>
    public readonly struct DynamicBuffer<T> : IEnumerable<T> where T : unmanaged
    {
        internal readonly BufferData<T> Data;
        internal DynamicBuffer(BufferData<T> data) { Data = data; }

        public bool IsCreated => Data != null;
        public int Length { get => Data.Length; set { Data.Reserve(value); Data.Length = value; } }
        public bool IsEmpty => Data.Length == 0;

        public T this[int index]
        {
            get => ElementAt(index);
            set => ElementAt(index) = value;
        }

        public ref T ElementAt(int index)
        {
            if ((uint)index >= (uint)Data.Length) throw new IndexOutOfRangeException($"Index {index} is out of range of '{Data.Length}' Length.");
            return ref Data.Items[index];
        }

        public int Add(T item)
        {
            Data.Reserve(Data.Length + 1);
            Data.Items[Data.Length] = item;
            return Data.Length++;
        }

        public void RemoveAt(int index)
        {
            ElementAt(index);
            Array.Copy(Data.Items, index + 1, Data.Items, index, Data.Length - index - 1);
            Data.Length--;
        }
        public void Clear() => Data.Clear();

        public Enumerator GetEnumerator() => new Enumerator(Data);
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public struct Enumerator : IEnumerator<T>
        {
            readonly BufferData<T> data;
            int index;
            internal Enumerator(BufferData<T> d) { data = d; index = -1; }
            public T Current => data.Items[index];
            object IEnumerator.Current => Current;
            public bool MoveNext() => ++index < data.Length;
            public void Reset() => index = -1;
            public void Dispose() { }
        }
    }
}
