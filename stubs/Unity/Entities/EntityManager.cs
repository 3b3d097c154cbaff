// Engine stand-in: Unity.Entities EntityManager over plain per-type component arrays.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Collections;

namespace Unity.Entities
{
    internal interface IDeepCopy { object DeepCopy(); }

    internal abstract class ComponentStore
    {
        public Type Type;
        public bool[] Has = new bool[64];
        public abstract void Grow(int capacity);
        public abstract object GetBoxed(int index);
        public abstract void SetBoxed(int index, object value);
        public abstract void Clear(int index);
        public abstract void Copy(int from, int to);

        public static ComponentStore Create(Type type)
        {
            var valueType = typeof(IBufferElementData).IsAssignableFrom(type) ? typeof(BufferData<>).MakeGenericType(type) : type;
            var store = (ComponentStore)Activator.CreateInstance(typeof(ComponentStore<>).MakeGenericType(valueType));
            store.Type = type;
            return store;
        }
    }

    internal sealed class ComponentStore<T> : ComponentStore
    {
        public T[] Values = new T[64];
        public override void Grow(int capacity) { Array.Resize(ref Values, capacity); Array.Resize(ref Has, capacity); }
        public override object GetBoxed(int index) => Values[index];
        public override void SetBoxed(int index, object value) { Values[index] = value == null ? default : (T)value; Has[index] = true; }
        public override void Clear(int index) { Values[index] = default; Has[index] = false; }
        public override void Copy(int from, int to)
        {
            // Only values that implement IDeepCopy, which here means buffers, are copied; a
            // managed class component ends up as one object shared by both entities, whereas Unity
            // clones managed components when it instantiates.
            Values[to] = Values[from] is IDeepCopy d ? (T)d.DeepCopy() : Values[from];
            Has[to] = true;
        }
    }

    /// <summary>The entities and components of one world.</summary>
    internal sealed class EntityStore
    {
        public World World;
        public int Capacity = 64;
        public int[] Versions = new int[64];
        public bool[] Alive = new bool[64];
        public int Next;
        public readonly Stack<int> Free = new Stack<int>();
        public readonly Dictionary<Type, ComponentStore> Stores = new Dictionary<Type, ComponentStore>();
        public readonly Dictionary<int, string> Names = new Dictionary<int, string>();

        public ComponentStore Store(Type type)
        {
            if (!Stores.TryGetValue(type, out var store))
            {
                store = ComponentStore.Create(type);
                store.Grow(Capacity);
                Stores[type] = store;
            }
            return store;
        }

        public ComponentStore<T> Store<T>() => (ComponentStore<T>)Store(typeof(T));

        public bool Exists(Entity e) => e.Index >= 0 && e.Index < Next && Alive[e.Index] && Versions[e.Index] == e.Version;

        public Entity Create()
        {
            int index;
            if (Free.Count > 0) index = Free.Pop();
            else
            {
                index = Next++;
                if (index >= Capacity)
                {
                    Capacity *= 2;
                    Array.Resize(ref Versions, Capacity);
                    Array.Resize(ref Alive, Capacity);
                    foreach (var s in Stores.Values) s.Grow(Capacity);
                }
            }
            Versions[index]++;
            Alive[index] = true;
            return new Entity { Index = index, Version = Versions[index] };
        }

        public void Destroy(Entity e)
        {
            if (!Exists(e)) return;
            foreach (var s in Stores.Values) if (s.Has[e.Index]) s.Clear(e.Index);
            Alive[e.Index] = false;
            Names.Remove(e.Index);
            Free.Push(e.Index);
        }

        public bool Has(Entity e, Type type) => Exists(e) && Stores.TryGetValue(type, out var s) && s.Has[e.Index];

        public void Check(Entity e)
        {
            if (!Exists(e)) throw new ArgumentException($"{e} does not exist in world {World?.Name}.");
        }

        public ref T Ref<T>(Entity e)
        {
            Check(e);
            var store = Stores.TryGetValue(typeof(T), out var s) ? (ComponentStore<T>)s : null;
            if (store == null || !store.Has[e.Index])
                throw new ArgumentException($"{e} has no component {typeof(T).Name} in world {World?.Name}.");
            return ref store.Values[e.Index];
        }

        public void Add(Entity e, Type type, object value)
        {
            Check(e);
            var store = Store(type);
            if (value != null || !store.Has[e.Index]) store.SetBoxed(e.Index, value ?? DefaultOf(type));
        }

        /// <summary>A new component's value: an empty buffer, a new managed object, or null for a struct's default.</summary>
        static object DefaultOf(Type type) =>
            typeof(IBufferElementData).IsAssignableFrom(type) ? Activator.CreateInstance(typeof(BufferData<>).MakeGenericType(type))
            : type.IsValueType || type.GetConstructor(Type.EmptyTypes) == null ? null : Activator.CreateInstance(type);

        public BufferData<T> Buffer<T>(Entity e, bool create) where T : unmanaged, IBufferElementData
        {
            Check(e);
            var store = Store<BufferData<T>>(typeof(T));
            if (!store.Has[e.Index])
            {
                if (!create) throw new ArgumentException($"{e} has no buffer {typeof(T).Name}.");
                store.Values[e.Index] = new BufferData<T>();
                store.Has[e.Index] = true;
            }
            else if (create) store.Values[e.Index].Clear();
            return store.Values[e.Index];
        }

        public ComponentStore<B> Store<B>(Type key) => (ComponentStore<B>)Store(key);

        public IEnumerable<Type> TypesOf(Entity e) => Stores.Values.Where(s => s.Has[e.Index]).Select(s => s.Type);

        public Entity Instantiate(Entity source)
        {
            Check(source);
            var copy = Create();
            // Only the source entity is copied; Unity also instantiates every entity listed in the
            // source's LinkedEntityGroup buffer and points Entity references among them at the new
            // copies.
            foreach (var s in Stores.Values.ToList())
                if (s.Has[source.Index] && s.Type != typeof(Prefab)) s.Copy(source.Index, copy.Index);
            return copy;
        }
    }

    public struct EntityManager : IEquatable<EntityManager>
    {
        internal EntityStore Store;
        internal EntityManager(EntityStore store) { Store = store; }

        public World World => Store.World;
        public WorldUnmanaged WorldUnmanaged => Store.World.Unmanaged;
        public bool Equals(EntityManager other) => ReferenceEquals(Store, other.Store);
        public override bool Equals(object obj) => obj is EntityManager m && Equals(m);
        public override int GetHashCode() => Store?.GetHashCode() ?? 0;
        public static bool operator ==(EntityManager a, EntityManager b) => a.Equals(b);
        public static bool operator !=(EntityManager a, EntityManager b) => !a.Equals(b);

        public Entity CreateEntity() => Store.Create();
        public Entity CreateEntity(params ComponentType[] types)
        {
            var e = Store.Create();
            foreach (var t in types) Store.Add(e, t.Type, null);
            return e;
        }
        public Entity Instantiate(Entity prefab) => Store.Instantiate(prefab);
        public bool Exists(Entity entity) => Store.Exists(entity);
        public void DestroyEntity(Entity entity) => Store.Destroy(entity);
        public void DestroyEntity(NativeArray<Entity> entities) { foreach (var e in entities.ToArray()) Store.Destroy(e); }
        public void DestroyEntity(EntityQuery query) { foreach (var e in query.Matching()) Store.Destroy(e); }

        public bool HasComponent<T>(Entity entity) => Store.Has(entity, typeof(T));
        public bool HasComponent(Entity entity, ComponentType type) => Store.Has(entity, type.Type);
        public bool HasBuffer<T>(Entity entity) where T : unmanaged, IBufferElementData => Store.Has(entity, typeof(T));

        public bool AddComponent<T>(Entity entity)
        {
            bool had = HasComponent<T>(entity);
            Store.Add(entity, typeof(T), null);
            return !had;
        }
        public bool AddComponent(Entity entity, ComponentType type)
        {
            bool had = HasComponent(entity, type);
            Store.Add(entity, type.Type, null);
            return !had;
        }
        public void AddComponent<T>(NativeArray<Entity> entities) { foreach (var e in entities.ToArray()) AddComponent<T>(e); }
        public void AddComponent(EntityQuery query, ComponentType type) { foreach (var e in query.Matching()) AddComponent(e, type); }
        public bool AddComponentData<T>(Entity entity, T data) where T : IComponentData
        {
            bool had = HasComponent<T>(entity);
            Store.Add(entity, typeof(T), data);
            return !had;
        }
        public bool AddSharedComponent<T>(Entity entity, T data) where T : struct, ISharedComponentData
        {
            bool had = HasComponent<T>(entity);
            Store.Add(entity, typeof(T), data);
            return !had;
        }
        public T GetSharedComponent<T>(Entity entity) where T : struct, ISharedComponentData => Store.Ref<T>(entity);
        public bool RemoveComponent<T>(Entity entity) => RemoveComponent(entity, typeof(T));
        public bool RemoveComponent(Entity entity, ComponentType type)
        {
            if (!Store.Has(entity, type.Type)) return false;
            Store.Stores[type.Type].Clear(entity.Index);
            return true;
        }

        public T GetComponentData<T>(Entity entity) where T : IComponentData => Store.Ref<T>(entity);
        public void SetComponentData<T>(Entity entity, T data) where T : IComponentData => Store.Ref<T>(entity) = data;

        /// <summary>
        /// isReadOnly is ignored, so writes through the returned buffer succeed; with safety checks
        /// on, Unity rejects writes to a buffer fetched as read-only.
        /// </summary>
        public DynamicBuffer<T> GetBuffer<T>(Entity entity, bool isReadOnly = false) where T : unmanaged, IBufferElementData
            => new DynamicBuffer<T>(Store.Buffer<T>(entity, false));
        public DynamicBuffer<T> AddBuffer<T>(Entity entity) where T : unmanaged, IBufferElementData
            => new DynamicBuffer<T>(Store.Buffer<T>(entity, true));

        public EntityQuery CreateEntityQuery(params ComponentType[] types) => new EntityQuery(Store, types);
        public EntityQuery CreateEntityQuery(params EntityQueryDesc[] desc) => new EntityQuery(Store, desc);
        public EntityQuery CreateEntityQuery(in EntityQueryBuilder builder) => builder.Build(this);

        public NativeArray<Entity> GetAllEntities(Allocator allocator = Allocator.Temp)
        {
            var list = new List<Entity>();
            for (int i = 0; i < Store.Next; i++) if (Store.Alive[i]) list.Add(new Entity { Index = i, Version = Store.Versions[i] });
            return new NativeArray<Entity>(list.ToArray(), allocator);
        }

        public void SetName(Entity entity, FixedString64Bytes name) => Store.Names[entity.Index] = name.ToString();
        public void SetName(Entity entity, string name) => Store.Names[entity.Index] = name;
        public string GetName(Entity entity) => Store.Names.TryGetValue(entity.Index, out var n) ? n : "";
    }
}
