// Engine stand-in: Unity.Collections NativeArray<T> over managed storage (a T[] segment); copies of the struct share it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Unity.Collections
{
    public struct NativeArray<T> : IDisposable, IEnumerable<T> where T : struct
    {
        T[] m_Buffer;
        int m_Offset;
        int m_Length;
        Allocator m_AllocatorLabel;

        public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory)
        {
            if (length < 0) throw new ArgumentOutOfRangeException(nameof(length), "Length must be >= 0");
            if (allocator <= Allocator.None) throw new ArgumentException("Allocator must be Temp, TempJob or Persistent", nameof(allocator));
            // Managed memory always starts cleared, so both options give zeroed elements.
            m_Buffer = new T[length];
            m_Offset = 0;
            m_Length = length;
            m_AllocatorLabel = allocator;
        }

        /// <summary>
        /// A null array throws a NullReferenceException here when array.Length is read; Unity
        /// throws an ArgumentNullException.
        /// </summary>
        public NativeArray(T[] array, Allocator allocator) : this(array.Length, allocator)
        {
            Array.Copy(array, m_Buffer, array.Length);
        }

        // Stand-in contract for the other engine parts: a NativeArray viewing buffer[offset..offset+length) without copying.
        internal NativeArray(T[] buffer, int offset, int length, Allocator allocator)
        {
            if (offset < 0 || length < 0 || offset + length > buffer.Length) throw new ArgumentOutOfRangeException(nameof(length));
            m_Buffer = buffer;
            m_Offset = offset;
            m_Length = length;
            m_AllocatorLabel = allocator;
        }

        public readonly int Length => m_Length;

        public readonly bool IsCreated => m_Buffer != null;

        public T this[int index]
        {
            readonly get { CheckIndex(index); return m_Buffer[m_Offset + index]; }
            set { CheckIndex(index); m_Buffer[m_Offset + index] = value; }
        }

        readonly void CheckIndex(int index)
        {
            if (m_Buffer == null) throw new ObjectDisposedException("The NativeArray has been deallocated or was never allocated.");
            if ((uint)index >= (uint)m_Length)
                throw new IndexOutOfRangeException($"Index {index} is out of range of '{m_Length}' Length.");
        }

        readonly void CheckCreated()
        {
            if (m_Buffer == null) throw new ObjectDisposedException("The NativeArray has been deallocated or was never allocated.");
        }

        /// <summary>
        /// Only this copy drops the buffer, and other copies of the struct go on reading and
        /// writing it; Unity's safety checks make every copy throw after Dispose.
        /// </summary>
        public void Dispose()
        {
            m_Buffer = null;
            m_Offset = 0;
            m_Length = 0;
        }

        public readonly ReadOnlySpan<T> AsReadOnlySpan() { CheckCreated(); return new ReadOnlySpan<T>(m_Buffer, m_Offset, m_Length); }

        public readonly T[] ToArray() => AsReadOnlySpan().ToArray();

        public readonly Enumerator GetEnumerator() => new Enumerator(this);

        readonly IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

        readonly IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public struct Enumerator : IEnumerator<T>
        {
            NativeArray<T> m_Array;
            int m_Index;

            internal Enumerator(NativeArray<T> array)
            {
                m_Array = array;
                m_Index = -1;
            }

            public bool MoveNext() => ++m_Index < m_Array.m_Length;

            public void Reset() => m_Index = -1;

            public T Current => m_Array[m_Index];

            object IEnumerator.Current => Current;

            public void Dispose() { }
        }
    }
}
