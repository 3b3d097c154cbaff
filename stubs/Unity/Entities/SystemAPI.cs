// Engine stand-in: Unity.Entities SystemAPI as a runtime facade over the system being updated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Unity.Entities
{
    public struct RefRO<T>
    {
        readonly ComponentStore<T> store;
        readonly int index;
        internal RefRO(ComponentStore<T> store, int index) { this.store = store; this.index = index; }
        public ref readonly T ValueRO => ref store.Values[index];
        public bool IsValid => store != null;
    }

    public struct RefRW<T>
    {
        readonly ComponentStore<T> store;
        readonly int index;
        internal RefRW(ComponentStore<T> store, int index) { this.store = store; this.index = index; }
        public ref readonly T ValueRO => ref store.Values[index];
        public ref T ValueRW => ref store.Values[index];
        public bool IsValid => store != null;
    }

    public struct ComponentLookup<T> where T : unmanaged, IComponentData
    {
        readonly EntityStore store;
        internal ComponentLookup(EntityStore store) { this.store = store; }
        public bool HasComponent(Entity entity) => store.Has(entity, typeof(T));
        public bool TryGetComponent(Entity entity, out T component)
        {
            bool has = HasComponent(entity);
            component = has ? store.Ref<T>(entity) : default;
            return has;
        }
        public T this[Entity entity] { get => store.Ref<T>(entity); set => store.Ref<T>(entity) = value; }
        /// <summary>
        /// Both Update overloads do nothing here: the lookup reads the store directly each time, so
        /// it never goes stale. Unity instead requires Update to be called each frame before the
        /// lookup is used.
        /// </summary>
        public void Update(ref SystemState state) { }
        public void Update(SystemBase system) { }
    }

    /// <summary>How one query type parameter (RefRO, RefRW, DynamicBuffer, managed or plain component) is read.</summary>
    internal static class QueryItem<T>
    {
        public static readonly Type Component;
        public static readonly Func<EntityStore, int, T> Get;

        static QueryItem()
        {
            var t = typeof(T);
            string maker = "Plain";
            Component = t;
            if (t.IsGenericType)
            {
                var def = t.GetGenericTypeDefinition();
                if (def == typeof(RefRO<>)) maker = "RO";
                else if (def == typeof(RefRW<>)) maker = "RW";
                else if (def == typeof(DynamicBuffer<>)) maker = "Buffer";
                if (maker != "Plain") Component = t.GetGenericArguments()[0];
            }
            var m = typeof(QueryItem<T>).GetMethod(maker, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .MakeGenericMethod(Component);
            Get = (Func<EntityStore, int, T>)Delegate.CreateDelegate(typeof(Func<EntityStore, int, T>), m);
        }

        static RefRO<C> RO<C>(EntityStore s, int i) => new RefRO<C>(s.Store<C>(), i);
        static RefRW<C> RW<C>(EntityStore s, int i) => new RefRW<C>(s.Store<C>(), i);
        static DynamicBuffer<C> Buffer<C>(EntityStore s, int i) where C : unmanaged => new DynamicBuffer<C>(s.Store<BufferData<C>>(typeof(C)).Values[i]);
        static C Plain<C>(EntityStore s, int i) => s.Store<C>().Values[i];
    }

    /// <summary>The filter part of a SystemAPI query, shared by every arity.</summary>
    public abstract class QueryBase
    {
        internal readonly List<Type> All = new List<Type>(), Any = new List<Type>(), None = new List<Type>();
        internal EntityQueryOptions Options;
        internal EntityStore Store;

        /// <summary>
        /// Matching entities are collected once, and each one is checked again just before it is
        /// yielded. An entity destroyed or no longer matching by then is skipped, and entities that
        /// start matching mid-loop are not seen. In this stub, structural changes during iteration
        /// are tolerated this way instead of raising Unity's structural-change error.
        /// </summary>
        internal IEnumerable<int> Indices()
        {
            var q = new EntityQuery(Store, All, Any, None, Options);
            var entities = q.Matching();
            foreach (var e in entities)
                if (Store.Exists(e) && q.Matches(e.Index)) yield return e.Index;
        }

        internal Entity EntityAt(int i) => new Entity { Index = i, Version = Store.Versions[i] };
    }

    public sealed class QueryEnumerable<T1> : QueryBase, IEnumerable<T1>
    {
        internal QueryEnumerable(EntityStore store) { Store = store; All.Add(QueryItem<T1>.Component); }
        public QueryEnumerable<T1> WithAll<A>() { All.Add(typeof(A)); return this; }
        public QueryEnumerable<T1> WithAll<A, B>() { All.Add(typeof(A)); All.Add(typeof(B)); return this; }
        public QueryEnumerable<T1> WithNone<A>() { None.Add(typeof(A)); return this; }
        public QueryEnumerable<T1> WithNone<A, B>() { None.Add(typeof(A)); None.Add(typeof(B)); return this; }
        public QueryEnumerable<T1> WithOptions(EntityQueryOptions options) { Options |= options; return this; }
        public QueryEnumerableWithEntity<T1> WithEntityAccess()
        {
            var q = new QueryEnumerableWithEntity<T1>(Store) { Options = Options };
            q.All.AddRange(All); q.Any.AddRange(Any); q.None.AddRange(None);
            return q;
        }
        public IEnumerator<T1> GetEnumerator() { foreach (var i in Indices()) yield return QueryItem<T1>.Get(Store, i); }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerableWithEntity<T1> : QueryBase, IEnumerable<(T1, Entity)>
    {
        internal QueryEnumerableWithEntity(EntityStore store) { Store = store;  }
        public QueryEnumerableWithEntity<T1> WithAll<A>() { All.Add(typeof(A)); return this; }
        public QueryEnumerableWithEntity<T1> WithAll<A, B>() { All.Add(typeof(A)); All.Add(typeof(B)); return this; }
        public QueryEnumerableWithEntity<T1> WithNone<A>() { None.Add(typeof(A)); return this; }
        public QueryEnumerableWithEntity<T1> WithNone<A, B>() { None.Add(typeof(A)); None.Add(typeof(B)); return this; }
        public QueryEnumerableWithEntity<T1> WithOptions(EntityQueryOptions options) { Options |= options; return this; }
        public IEnumerator<(T1, Entity)> GetEnumerator() { foreach (var i in Indices()) yield return (QueryItem<T1>.Get(Store, i), EntityAt(i)); }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerable<T1, T2> : QueryBase, IEnumerable<(T1, T2)>
    {
        internal QueryEnumerable(EntityStore store) { Store = store; All.Add(QueryItem<T1>.Component); All.Add(QueryItem<T2>.Component); }
        public QueryEnumerable<T1, T2> WithAll<A>() { All.Add(typeof(A)); return this; }
        public QueryEnumerable<T1, T2> WithAll<A, B>() { All.Add(typeof(A)); All.Add(typeof(B)); return this; }
        public QueryEnumerable<T1, T2> WithNone<A>() { None.Add(typeof(A)); return this; }
        public QueryEnumerable<T1, T2> WithNone<A, B>() { None.Add(typeof(A)); None.Add(typeof(B)); return this; }
        public QueryEnumerable<T1, T2> WithOptions(EntityQueryOptions options) { Options |= options; return this; }
        public QueryEnumerableWithEntity<T1, T2> WithEntityAccess()
        {
            var q = new QueryEnumerableWithEntity<T1, T2>(Store) { Options = Options };
            q.All.AddRange(All); q.Any.AddRange(Any); q.None.AddRange(None);
            return q;
        }
        public IEnumerator<(T1, T2)> GetEnumerator() { foreach (var i in Indices()) yield return (QueryItem<T1>.Get(Store, i), QueryItem<T2>.Get(Store, i)); }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerableWithEntity<T1, T2> : QueryBase, IEnumerable<(T1, T2, Entity)>
    {
        internal QueryEnumerableWithEntity(EntityStore store) { Store = store;  }
        public QueryEnumerableWithEntity<T1, T2> WithAll<A>() { All.Add(typeof(A)); return this; }
        public QueryEnumerableWithEntity<T1, T2> WithAll<A, B>() { All.Add(typeof(A)); All.Add(typeof(B)); return this; }
        public QueryEnumerableWithEntity<T1, T2> WithNone<A>() { None.Add(typeof(A)); return this; }
        public QueryEnumerableWithEntity<T1, T2> WithNone<A, B>() { None.Add(typeof(A)); None.Add(typeof(B)); return this; }
        public QueryEnumerableWithEntity<T1, T2> WithOptions(EntityQueryOptions options) { Options |= options; return this; }
        public IEnumerator<(T1, T2, Entity)> GetEnumerator() { foreach (var i in Indices()) yield return (QueryItem<T1>.Get(Store, i), QueryItem<T2>.Get(Store, i), EntityAt(i)); }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerable<T1, T2, T3> : QueryBase, IEnumerable<(T1, T2, T3)>
    {
        internal QueryEnumerable(EntityStore store) { Store = store; All.Add(QueryItem<T1>.Component); All.Add(QueryItem<T2>.Component); All.Add(QueryItem<T3>.Component); }
        public QueryEnumerable<T1, T2, T3> WithAll<A>() { All.Add(typeof(A)); return this; }
        public QueryEnumerable<T1, T2, T3> WithAll<A, B>() { All.Add(typeof(A)); All.Add(typeof(B)); return this; }
        public QueryEnumerable<T1, T2, T3> WithNone<A>() { None.Add(typeof(A)); return this; }
        public QueryEnumerable<T1, T2, T3> WithNone<A, B>() { None.Add(typeof(A)); None.Add(typeof(B)); return this; }
        public QueryEnumerable<T1, T2, T3> WithOptions(EntityQueryOptions options) { Options |= options; return this; }
        public QueryEnumerableWithEntity<T1, T2, T3> WithEntityAccess()
        {
            var q = new QueryEnumerableWithEntity<T1, T2, T3>(Store) { Options = Options };
            q.All.AddRange(All); q.Any.AddRange(Any); q.None.AddRange(None);
            return q;
        }
        public IEnumerator<(T1, T2, T3)> GetEnumerator() { foreach (var i in Indices()) yield return (QueryItem<T1>.Get(Store, i), QueryItem<T2>.Get(Store, i), QueryItem<T3>.Get(Store, i)); }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerableWithEntity<T1, T2, T3> : QueryBase, IEnumerable<(T1, T2, T3, Entity)>
    {
        internal QueryEnumerableWithEntity(EntityStore store) { Store = store;  }
        public QueryEnumerableWithEntity<T1, T2, T3> WithAll<A>() { All.Add(typeof(A)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3> WithAll<A, B>() { All.Add(typeof(A)); All.Add(typeof(B)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3> WithNone<A>() { None.Add(typeof(A)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3> WithNone<A, B>() { None.Add(typeof(A)); None.Add(typeof(B)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3> WithOptions(EntityQueryOptions options) { Options |= options; return this; }
        public IEnumerator<(T1, T2, T3, Entity)> GetEnumerator() { foreach (var i in Indices()) yield return (QueryItem<T1>.Get(Store, i), QueryItem<T2>.Get(Store, i), QueryItem<T3>.Get(Store, i), EntityAt(i)); }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerable<T1, T2, T3, T4> : QueryBase, IEnumerable<(T1, T2, T3, T4)>
    {
        internal QueryEnumerable(EntityStore store) { Store = store; All.Add(QueryItem<T1>.Component); All.Add(QueryItem<T2>.Component); All.Add(QueryItem<T3>.Component); All.Add(QueryItem<T4>.Component); }
        public QueryEnumerable<T1, T2, T3, T4> WithAll<A>() { All.Add(typeof(A)); return this; }
        public QueryEnumerable<T1, T2, T3, T4> WithAll<A, B>() { All.Add(typeof(A)); All.Add(typeof(B)); return this; }
        public QueryEnumerable<T1, T2, T3, T4> WithNone<A>() { None.Add(typeof(A)); return this; }
        public QueryEnumerable<T1, T2, T3, T4> WithNone<A, B>() { None.Add(typeof(A)); None.Add(typeof(B)); return this; }
        public QueryEnumerable<T1, T2, T3, T4> WithOptions(EntityQueryOptions options) { Options |= options; return this; }
        public QueryEnumerableWithEntity<T1, T2, T3, T4> WithEntityAccess()
        {
            var q = new QueryEnumerableWithEntity<T1, T2, T3, T4>(Store) { Options = Options };
            q.All.AddRange(All); q.Any.AddRange(Any); q.None.AddRange(None);
            return q;
        }
        public IEnumerator<(T1, T2, T3, T4)> GetEnumerator() { foreach (var i in Indices()) yield return (QueryItem<T1>.Get(Store, i), QueryItem<T2>.Get(Store, i), QueryItem<T3>.Get(Store, i), QueryItem<T4>.Get(Store, i)); }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerableWithEntity<T1, T2, T3, T4> : QueryBase, IEnumerable<(T1, T2, T3, T4, Entity)>
    {
        internal QueryEnumerableWithEntity(EntityStore store) { Store = store;  }
        public QueryEnumerableWithEntity<T1, T2, T3, T4> WithAll<A>() { All.Add(typeof(A)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3, T4> WithAll<A, B>() { All.Add(typeof(A)); All.Add(typeof(B)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3, T4> WithNone<A>() { None.Add(typeof(A)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3, T4> WithNone<A, B>() { None.Add(typeof(A)); None.Add(typeof(B)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3, T4> WithOptions(EntityQueryOptions options) { Options |= options; return this; }
        public IEnumerator<(T1, T2, T3, T4, Entity)> GetEnumerator() { foreach (var i in Indices()) yield return (QueryItem<T1>.Get(Store, i), QueryItem<T2>.Get(Store, i), QueryItem<T3>.Get(Store, i), QueryItem<T4>.Get(Store, i), EntityAt(i)); }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerable<T1, T2, T3, T4, T5> : QueryBase, IEnumerable<(T1, T2, T3, T4, T5)>
    {
        internal QueryEnumerable(EntityStore store) { Store = store; All.Add(QueryItem<T1>.Component); All.Add(QueryItem<T2>.Component); All.Add(QueryItem<T3>.Component); All.Add(QueryItem<T4>.Component); All.Add(QueryItem<T5>.Component); }
        public QueryEnumerable<T1, T2, T3, T4, T5> WithAll<A>() { All.Add(typeof(A)); return this; }
        public QueryEnumerable<T1, T2, T3, T4, T5> WithAll<A, B>() { All.Add(typeof(A)); All.Add(typeof(B)); return this; }
        public QueryEnumerable<T1, T2, T3, T4, T5> WithNone<A>() { None.Add(typeof(A)); return this; }
        public QueryEnumerable<T1, T2, T3, T4, T5> WithNone<A, B>() { None.Add(typeof(A)); None.Add(typeof(B)); return this; }
        public QueryEnumerable<T1, T2, T3, T4, T5> WithOptions(EntityQueryOptions options) { Options |= options; return this; }
        public QueryEnumerableWithEntity<T1, T2, T3, T4, T5> WithEntityAccess()
        {
            var q = new QueryEnumerableWithEntity<T1, T2, T3, T4, T5>(Store) { Options = Options };
            q.All.AddRange(All); q.Any.AddRange(Any); q.None.AddRange(None);
            return q;
        }
        public IEnumerator<(T1, T2, T3, T4, T5)> GetEnumerator() { foreach (var i in Indices()) yield return (QueryItem<T1>.Get(Store, i), QueryItem<T2>.Get(Store, i), QueryItem<T3>.Get(Store, i), QueryItem<T4>.Get(Store, i), QueryItem<T5>.Get(Store, i)); }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class QueryEnumerableWithEntity<T1, T2, T3, T4, T5> : QueryBase, IEnumerable<(T1, T2, T3, T4, T5, Entity)>
    {
        internal QueryEnumerableWithEntity(EntityStore store) { Store = store;  }
        public QueryEnumerableWithEntity<T1, T2, T3, T4, T5> WithAll<A>() { All.Add(typeof(A)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3, T4, T5> WithAll<A, B>() { All.Add(typeof(A)); All.Add(typeof(B)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3, T4, T5> WithNone<A>() { None.Add(typeof(A)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3, T4, T5> WithNone<A, B>() { None.Add(typeof(A)); None.Add(typeof(B)); return this; }
        public QueryEnumerableWithEntity<T1, T2, T3, T4, T5> WithOptions(EntityQueryOptions options) { Options |= options; return this; }
        public IEnumerator<(T1, T2, T3, T4, T5, Entity)> GetEnumerator() { foreach (var i in Indices()) yield return (QueryItem<T1>.Get(Store, i), QueryItem<T2>.Get(Store, i), QueryItem<T3>.Get(Store, i), QueryItem<T4>.Get(Store, i), QueryItem<T5>.Get(Store, i), EntityAt(i)); }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class SystemAPI
    {
        [ThreadStatic] static SystemState current;

        /// <summary>
        /// Unity resolves SystemAPI calls at compile time through generated system code. This stub
        /// resolves them at run time: first to the system whose update is running on this thread,
        /// then through Caller. It throws only when neither finds a system.
        /// </summary>
        internal static SystemState CurrentState => current ?? Caller() ?? throw new InvalidOperationException("SystemAPI may only be used inside a system's methods.");

        /// <summary>Outside an update, a system's own method (called from a MonoBehaviour) uses that system, as the
        /// generated code does: the nearest calling system type, in the first world that has one.</summary>
        static SystemState Caller() => new System.Diagnostics.StackTrace().GetFrames()
            .Select(f => f.GetMethod()?.DeclaringType).Where(t => t != null && typeof(ComponentSystemBase).IsAssignableFrom(t))
            .SelectMany(t => World.All.Where(w => w.IsCreated && w.SystemsByType.ContainsKey(t)).Select(w => w.SystemsByType[t]))
            .FirstOrDefault();
        static EntityStore Store => CurrentState.EntityManager.Store;

        internal static IDisposable Enter(SystemState state)
        {
            var previous = current;
            current = state;
            return new Restore(previous);
        }

        sealed class Restore : IDisposable
        {
            readonly SystemState previous;
            public Restore(SystemState p) { previous = p; }
            public void Dispose() => current = previous;
        }

        public static TimeData Time => CurrentState.World.Time;
        public static QueryEnumerable<T1> Query<T1>() => new QueryEnumerable<T1>(Store);
        public static QueryEnumerable<T1, T2> Query<T1, T2>() => new QueryEnumerable<T1, T2>(Store);
        public static QueryEnumerable<T1, T2, T3> Query<T1, T2, T3>() => new QueryEnumerable<T1, T2, T3>(Store);
        public static QueryEnumerable<T1, T2, T3, T4> Query<T1, T2, T3, T4>() => new QueryEnumerable<T1, T2, T3, T4>(Store);
        public static QueryEnumerable<T1, T2, T3, T4, T5> Query<T1, T2, T3, T4, T5>() => new QueryEnumerable<T1, T2, T3, T4, T5>(Store);
        public static EntityQueryBuilder QueryBuilder() => new EntityQueryBuilder(Store);

        static EntityQuery Single<T>() => new EntityQuery(Store, new ComponentType[] { typeof(T) });
        public static T GetSingleton<T>() => Single<T>().GetSingleton<T>();
        public static void SetSingleton<T>(T value) => Single<T>().SetSingleton(value);
        public static bool HasSingleton<T>() => Single<T>().HasSingleton<T>();
        public static bool TryGetSingleton<T>(out T value) => Single<T>().TryGetSingleton(out value);
        public static Entity GetSingletonEntity<T>() => Single<T>().GetSingletonEntity();

        public static bool Exists(Entity entity) => Store.Exists(entity);
        public static bool HasComponent<T>(Entity entity) => Store.Has(entity, typeof(T));
        public static T GetComponent<T>(Entity entity) => Store.Ref<T>(entity);
        public static void SetComponent<T>(Entity entity, T value) => Store.Ref<T>(entity) = value;
        public static bool HasBuffer<T>(Entity entity) where T : unmanaged, IBufferElementData => Store.Has(entity, typeof(T));
        public static DynamicBuffer<T> GetBuffer<T>(Entity entity) where T : unmanaged, IBufferElementData => new DynamicBuffer<T>(Store.Buffer<T>(entity, false));
        /// <summary>
        /// isReadOnly is ignored: the returned lookup always accepts writes through its indexer,
        /// whereas in Unity a read-only lookup rejects writes.
        /// </summary>
        public static ComponentLookup<T> GetComponentLookup<T>(bool isReadOnly = false) where T : unmanaged, IComponentData => new ComponentLookup<T>(Store);
    }
}
