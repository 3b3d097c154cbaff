// Engine stand-in: Unity.Entities blob assets, built by BlobBuilder and held in managed memory.
using System;
using Unity.Collections;

namespace Unity.Entities
{
    internal sealed class BlobHolder<T> { public T Value; }

    public struct BlobAssetReference<T> : IEquatable<BlobAssetReference<T>> where T : struct
    {
        internal BlobHolder<T> Holder;
        public bool IsCreated => Holder != null;
        public ref T Value
        {
            get
            {
                if (Holder == null) throw new InvalidOperationException("The BlobAssetReference is null.");
                return ref Holder.Value;
            }
        }
        public static BlobAssetReference<T> Null => default;
        public static BlobAssetReference<T> Create(T value) => new BlobAssetReference<T> { Holder = new BlobHolder<T> { Value = value } };
        /// <summary>
        /// Dispose only clears this copy's holder, so other copies of the same reference still read
        /// the value; in Unity, disposing frees the blob memory all copies share.
        /// </summary>
        public void Dispose() => Holder = null;
        public bool Equals(BlobAssetReference<T> other) => ReferenceEquals(Holder, other.Holder);
        public override bool Equals(object obj) => obj is BlobAssetReference<T> b && Equals(b);
        public override int GetHashCode() => Holder?.GetHashCode() ?? 0;
    }

    public struct BlobArray<T> where T : struct
    {
        internal T[] Items;
        public int Length => Items?.Length ?? 0;
        public ref T this[int index] => ref Items[index];
        public T[] ToArray() => (T[])(Items ?? Array.Empty<T>()).Clone();
    }

    public struct BlobBuilderArray<T> where T : struct
    {
        readonly T[] items;
        internal BlobBuilderArray(T[] items) { this.items = items; }
        public int Length => items.Length;
        public ref T this[int index] => ref items[index];
    }

    public class BlobBuilder : IDisposable
    {
        object root;

        public BlobBuilder(Allocator allocator, int chunkSize = 65536) { }

        public ref T ConstructRoot<T>() where T : struct
        {
            var holder = new BlobHolder<T>();
            root = holder;
            return ref holder.Value;
        }

        public BlobBuilderArray<T> Allocate<T>(ref BlobArray<T> array, int length) where T : struct
        {
            array.Items = new T[length];
            return new BlobBuilderArray<T>(array.Items);
        }

        /// <summary>
        /// The reference shares the builder's root, so later writes through ConstructRoot's ref
        /// still show in it; Unity copies the built data into a new blob.
        /// </summary>
        public BlobAssetReference<T> CreateBlobAssetReference<T>(Allocator allocator) where T : struct
            => new BlobAssetReference<T> { Holder = (BlobHolder<T>)root };

        public void Dispose() { }
    }
}
