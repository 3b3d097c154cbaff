// Engine stand-in: Unity.Entities DynamicBuffer over a growable managed array.
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.Collections;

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

    public struct DynamicBuffer<T> : IEnumerable<T> where T : unmanaged
    {
        internal BufferData<T> Data;
        internal DynamicBuffer(BufferData<T> data) { Data = data; }

        public bool IsCreated => Data != null;
        public int Length { get => Data.Length; set { Data.Reserve(value); Data.Length = value; } }
        public int Capacity { get => Data.Items.Length; set => Data.Reserve(value); }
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

        public void AddRange(NativeArray<T> items) { foreach (var i in items.ToArray()) Add(i); }
        public void Insert(int index, T item)
        {
            Data.Reserve(Data.Length + 1);
            Array.Copy(Data.Items, index, Data.Items, index + 1, Data.Length - index);
            Data.Items[index] = item;
            Data.Length++;
        }
        public void RemoveAt(int index)
        {
            ElementAt(index);
            Array.Copy(Data.Items, index + 1, Data.Items, index, Data.Length - index - 1);
            Data.Length--;
        }
        public void RemoveAtSwapBack(int index)
        {
            ElementAt(index);
            Data.Items[index] = Data.Items[Data.Length - 1];
            Data.Length--;
        }
        public void RemoveRange(int index, int count)
        {
            Array.Copy(Data.Items, index + count, Data.Items, index, Data.Length - index - count);
            Data.Length -= count;
        }
        public void Clear() => Data.Clear();
        public void ResizeUninitialized(int length) => Length = length;
        public void EnsureCapacity(int length) => Data.Reserve(length);
        public T[] ToArrayManaged() { var a = new T[Data.Length]; Array.Copy(Data.Items, a, Data.Length); return a; }
        public NativeArray<T> ToNativeArray(Allocator allocator) => new NativeArray<T>(ToArrayManaged(), allocator);
        public NativeArray<T> AsNativeArray() => new NativeArray<T>(ToArrayManaged(), Allocator.Temp);
        public void CopyFrom(DynamicBuffer<T> other) { Data.Items = (T[])other.Data.Items.Clone(); Data.Length = other.Data.Length; }
        public void CopyFrom(T[] array) { Data.Items = (T[])array.Clone(); Data.Length = array.Length; }
        public DynamicBuffer<U> Reinterpret<U>() where U : unmanaged
        {
            var b = new BufferData<U> { Items = new U[Data.Length], Length = Data.Length };
            for (int i = 0; i < Data.Length; i++) b.Items[i] = System.Runtime.CompilerServices.Unsafe.As<T, U>(ref Data.Items[i]);
            return new DynamicBuffer<U>(b);
        }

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
