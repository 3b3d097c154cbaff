// Engine stand-in: Unity.Entities EntityQuery, EntityQueryDesc and EntityQueryBuilder.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Collections;

namespace Unity.Entities
{
    [Flags]
    public enum EntityQueryOptions
    {
        Default = 0,
        IncludePrefab = 1,
        IncludeDisabledEntities = 2,
        FilterWriteGroup = 4,
        IgnoreComponentEnabledState = 8,
        IncludeSystems = 16,
        IncludeMetaChunks = 32,
    }

    public class EntityQueryDesc
    {
        public ComponentType[] All = Array.Empty<ComponentType>();
        public ComponentType[] Any = Array.Empty<ComponentType>();
        public ComponentType[] None = Array.Empty<ComponentType>();
        public EntityQueryOptions Options = EntityQueryOptions.Default;
    }

    public class EntityQuery : IDisposable
    {
        internal readonly EntityStore Store;
        readonly Type[] all, any, none;
        readonly EntityQueryOptions options;

        internal EntityQuery(EntityStore store, IEnumerable<Type> all, IEnumerable<Type> any, IEnumerable<Type> none, EntityQueryOptions options)
        {
            Store = store;
            this.all = all.Distinct().ToArray();
            this.any = any.Distinct().ToArray();
            this.none = none.Distinct().ToArray();
            this.options = options;
        }

        internal EntityQuery(EntityStore store, ComponentType[] types)
            : this(store, types.Where(t => t.AccessModeType != ComponentType.AccessMode.Exclude).Select(t => t.Type), Array.Empty<Type>(),
                   types.Where(t => t.AccessModeType == ComponentType.AccessMode.Exclude).Select(t => t.Type), EntityQueryOptions.Default) { }

        /// <summary>
        /// Several descriptions are merged into one set of All, Any and None lists with their
        /// options ORed together, so in this stub an entity must satisfy every description at once;
        /// in Unity, a query built from several descriptions matches an entity that satisfies any
        /// one of them.
        /// </summary>
        internal EntityQuery(EntityStore store, EntityQueryDesc[] descs)
            : this(store, descs.SelectMany(d => d.All).Select(t => t.Type), descs.SelectMany(d => d.Any).Select(t => t.Type),
                   descs.SelectMany(d => d.None).Select(t => t.Type), descs.Aggregate(EntityQueryOptions.Default, (o, d) => o | d.Options)) { }

        public bool IsCreated => Store != null;

        internal bool Matches(int i)
        {
            if (!Store.Alive[i]) return false;
            foreach (var t in all) if (!Store.Stores.TryGetValue(t, out var s) || !s.Has[i]) return false;
            foreach (var t in none) if (Store.Stores.TryGetValue(t, out var s) && s.Has[i]) return false;
            if (any.Length > 0 && !any.Any(t => Store.Stores.TryGetValue(t, out var s) && s.Has[i])) return false;
            // In this stub only IncludePrefab and IncludeDisabledEntities change matching;
            // FilterWriteGroup, IgnoreComponentEnabledState and the other flags are kept but have
            // no effect here, whereas Unity applies them.
            if ((options & EntityQueryOptions.IncludePrefab) == 0 && !all.Contains(typeof(Prefab)) && Has(typeof(Prefab), i)) return false;
            if ((options & EntityQueryOptions.IncludeDisabledEntities) == 0 && !all.Contains(typeof(Disabled)) && Has(typeof(Disabled), i)) return false;
            return true;
        }

        bool Has(Type t, int i) => Store.Stores.TryGetValue(t, out var s) && s.Has[i];

        internal List<Entity> Matching()
        {
            var result = new List<Entity>();
            for (int i = 0; i < Store.Next; i++)
                if (Matches(i)) result.Add(new Entity { Index = i, Version = Store.Versions[i] });
            return result;
        }

        public int CalculateEntityCount() => Matching().Count;
        public bool IsEmpty => !Enumerable.Range(0, Store.Next).Any(Matches);
        public bool IsEmptyIgnoreFilter => IsEmpty;

        public NativeArray<Entity> ToEntityArray(Allocator allocator) => new NativeArray<Entity>(Matching().ToArray(), allocator);

        public NativeArray<T> ToComponentDataArray<T>(Allocator allocator) where T : unmanaged, IComponentData
            => new NativeArray<T>(Matching().Select(e => Store.Ref<T>(e)).ToArray(), allocator);

        Entity Single(Type type)
        {
            var m = Matching();
            if (m.Count != 1)
                throw new InvalidOperationException($"GetSingleton<{type.Name}>() requires that exactly one entity exists that matches this query, but there are {m.Count}.");
            return m[0];
        }

        public T GetSingleton<T>() => Store.Ref<T>(Single(typeof(T)));
        public Entity GetSingletonEntity() => Single(all.FirstOrDefault());
        public void SetSingleton<T>(T value) => Store.Ref<T>(Single(typeof(T))) = value;
        public bool HasSingleton<T>() => CalculateEntityCount() == 1;
        public bool TryGetSingleton<T>(out T value)
        {
            var m = Matching();
            value = m.Count == 1 ? Store.Ref<T>(m[0]) : default;
            return m.Count == 1;
        }
        /// <summary>
        /// This does nothing in the stub, whereas Unity's Dispose releases the query.
        /// </summary>
        public void Dispose() { }
    }

    public struct EntityQueryBuilder
    {
        List<Type> all, any, none;
        EntityQueryOptions options;
        internal EntityStore Store;

        public EntityQueryBuilder(Allocator allocator) { all = new List<Type>(); any = new List<Type>(); none = new List<Type>(); options = default; Store = null; }
        internal EntityQueryBuilder(EntityStore store) : this(Allocator.Temp) { Store = store; }

        public EntityQueryBuilder WithAll<T1>() { Lists(); all.Add(typeof(T1)); return this; }
        public EntityQueryBuilder WithAll<T1, T2>() { Lists(); all.Add(typeof(T1)); all.Add(typeof(T2)); return this; }
        public EntityQueryBuilder WithAll<T1, T2, T3>() { Lists(); all.AddRange(new[] { typeof(T1), typeof(T2), typeof(T3) }); return this; }
        public EntityQueryBuilder WithNone<T1>() { Lists(); none.Add(typeof(T1)); return this; }
        public EntityQueryBuilder WithNone<T1, T2>() { Lists(); none.Add(typeof(T1)); none.Add(typeof(T2)); return this; }
        public EntityQueryBuilder WithOptions(EntityQueryOptions o) { Lists(); options |= o; return this; }
        void Lists() { all ??= new List<Type>(); any ??= new List<Type>(); none ??= new List<Type>(); }

        public EntityQuery Build(EntityManager entityManager) { Lists(); return new EntityQuery(entityManager.Store, all, any, none, options); }
        public EntityQuery Build(ref SystemState state) => Build(state.EntityManager);
        public EntityQuery Build(SystemBase system) => Build(system.EntityManager);
        public EntityQuery Build() => Build(new EntityManager(Store ?? SystemAPI.CurrentState.EntityManager.Store));
        public void Dispose() { }
    }
}
