// Engine stand-in: Unity.Collections NativeHashMap and NativeParallelHashMap over a managed Dictionary; copies share it.
using System;
using System.Collections.Generic;

namespace Unity.Collections
{
    internal static class HashMapStorage
    {
        internal static Dictionary<TKey, TValue> Create<TKey, TValue>(int capacity, Allocator allocator)
        {
            if (capacity < 0) throw new ArgumentOutOfRangeException(nameof(capacity), "Capacity must be >= 0");
            if (allocator <= Allocator.None) throw new ArgumentException("Allocator must be Temp, TempJob or Persistent", nameof(allocator));
            return new Dictionary<TKey, TValue>(capacity);
        }

        internal static Dictionary<TKey, TValue> Check<TKey, TValue>(Dictionary<TKey, TValue> map) =>
            map ?? throw new ObjectDisposedException("The hash map has been deallocated or was never allocated.");

        internal static TValue Get<TKey, TValue>(Dictionary<TKey, TValue> map, TKey key) =>
            Check(map).TryGetValue(key, out TValue value) ? value : throw new ArgumentException($"Key: {key} is not present.");

        internal static void Add<TKey, TValue>(Dictionary<TKey, TValue> map, TKey key, TValue value)
        {
            if (!Check(map).TryAdd(key, value)) throw new ArgumentException($"An item with the same key has already been added: {key}");
        }
    }

    public struct NativeHashMap<TKey, TValue> : IDisposable
        where TKey : unmanaged, IEquatable<TKey>
        where TValue : unmanaged
    {
        Dictionary<TKey, TValue> m_Data;

        public NativeHashMap(int initialCapacity, Allocator allocator) => m_Data = HashMapStorage.Create<TKey, TValue>(initialCapacity, allocator);

        public readonly int Count => HashMapStorage.Check(m_Data).Count;

        public TValue this[TKey key]
        {
            readonly get => HashMapStorage.Get(m_Data, key);
            set => HashMapStorage.Check(m_Data)[key] = value;
        }

        public void Add(TKey key, TValue item) => HashMapStorage.Add(m_Data, key, item);

        public readonly bool TryGetValue(TKey key, out TValue item) => HashMapStorage.Check(m_Data).TryGetValue(key, out item);

        public readonly bool ContainsKey(TKey key) => HashMapStorage.Check(m_Data).ContainsKey(key);

        /// <summary>
        /// Clearing the shared Dictionary empties it for every copy, but only this copy is set to
        /// null, so other copies still accept reads and writes on an empty map; Unity's safety
        /// checks would make them throw.
        /// </summary>
        public void Dispose()
        {
            m_Data?.Clear();
            m_Data = null;
        }
    }

    public struct NativeParallelHashMap<TKey, TValue> : IDisposable
        where TKey : unmanaged, IEquatable<TKey>
        where TValue : unmanaged
    {
        Dictionary<TKey, TValue> m_Data;

        public NativeParallelHashMap(int capacity, Allocator allocator) => m_Data = HashMapStorage.Create<TKey, TValue>(capacity, allocator);

        public readonly bool IsCreated => m_Data != null;

        public TValue this[TKey key]
        {
            readonly get => HashMapStorage.Get(m_Data, key);
            set => HashMapStorage.Check(m_Data)[key] = value;
        }

        public bool TryAdd(TKey key, TValue item) => HashMapStorage.Check(m_Data).TryAdd(key, item);

        public void Add(TKey key, TValue item) => HashMapStorage.Add(m_Data, key, item);

        public bool Remove(TKey key) => HashMapStorage.Check(m_Data).Remove(key);

        public readonly bool TryGetValue(TKey key, out TValue item) => HashMapStorage.Check(m_Data).TryGetValue(key, out item);

        public readonly bool ContainsKey(TKey key) => HashMapStorage.Check(m_Data).ContainsKey(key);

        public void Dispose()
        {
            m_Data?.Clear();
            m_Data = null;
        }
    }
}
