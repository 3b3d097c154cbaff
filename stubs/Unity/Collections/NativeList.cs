// Engine stand-in: Unity.Collections NativeList<T> over managed storage; copies of the struct share one list.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Unity.Collections
{
    public struct NativeList<T> : IDisposable, IEnumerable<T> where T : unmanaged
    {
        sealed class ListData
        {
            public T[] Items;
            public int Length;
        }

        ListData m_Data;
        Allocator m_AllocatorLabel;

        public NativeList(Allocator allocator) : this(1, allocator) { }

        public NativeList(int initialCapacity, Allocator allocator)
        {
            if (initialCapacity < 0) throw new ArgumentOutOfRangeException(nameof(initialCapacity), "Capacity must be >= 0");
            if (allocator <= Allocator.None) throw new ArgumentException("Allocator must be Temp, TempJob or Persistent", nameof(allocator));
            m_Data = new ListData { Items = new T[Math.Max(1, initialCapacity)] };
            m_AllocatorLabel = allocator;
        }

        ListData Data => m_Data ?? throw new ObjectDisposedException("The NativeList has been deallocated or was never allocated.");

        public int Length
        {
            get => Data.Length;
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException(nameof(value));
                ListData data = Data;
                if (value > data.Items.Length) Capacity = value;
                else if (value < data.Length) Array.Clear(data.Items, value, data.Length - value);
                data.Length = value;
            }
        }

        public int Capacity
        {
            get => Data.Items.Length;
            set
            {
                ListData data = Data;
                if (value < data.Length) throw new ArgumentOutOfRangeException(nameof(value), "Capacity must be >= Length");
                Array.Resize(ref data.Items, Math.Max(1, value));
            }
        }

        public T this[int index]
        {
            get => ElementAt(index);
            set => ElementAt(index) = value;
        }

        public ref T ElementAt(int index)
        {
            ListData data = Data;
            if ((uint)index >= (uint)data.Length)
                throw new IndexOutOfRangeException($"Index {index} is out of range in NativeList of '{data.Length}' Length.");
            return ref data.Items[index];
        }

        public void Add(in T value)
        {
            ListData data = Data;
            if (data.Length == data.Items.Length) Array.Resize(ref data.Items, data.Items.Length * 2);
            data.Items[data.Length++] = value;
        }

        // Like Unity, the array views the list's memory and is valid until the list is resized or disposed.
        public NativeArray<T> AsArray() => new NativeArray<T>(Data.Items, 0, Data.Length, m_AllocatorLabel);

        /// <summary>
        /// Copies share the ListData, so after Dispose they see Length 0 and empty storage and do
        /// not throw ObjectDisposedException, as Unity's safety checks would.
        /// </summary>
        public void Dispose()
        {
            if (m_Data != null)
            {
                m_Data.Items = Array.Empty<T>();
                m_Data.Length = 0;
            }
            m_Data = null;
        }

        public NativeArray<T>.Enumerator GetEnumerator() => AsArray().GetEnumerator();

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
