// Engine stand-in: Unity.Entities EntityCommandBuffer (recorded commands played back later) and its systems.
using System;
using System.Collections.Generic;
using System.Reflection;
using Unity.Collections;
using Unity.Jobs;

namespace Unity.Entities
{
    public class EntityCommandBuffer : IDisposable
    {
        readonly List<Action<EntityManager, Dictionary<int, Entity>>> commands = new List<Action<EntityManager, Dictionary<int, Entity>>>();
        int nextDeferred = -1;
        bool disposed;

        public EntityCommandBuffer(Allocator allocator) { }
        public bool IsCreated => !disposed;
        public bool IsEmpty => commands.Count == 0;

        static Entity Resolve(Entity e, Dictionary<int, Entity> map) => e.Index < 0 && map.TryGetValue(e.Index, out var real) ? real : e;

        /// <summary>Entity fields of recorded component values that name deferred entities point at the real ones.</summary>
        static object Remap(object value, Dictionary<int, Entity> map)
        {
            // Only Entity fields directly on the value are patched; Entity fields inside nested
            // structs, and buffer elements recorded by AddBuffer or AppendToBuffer, keep their
            // deferred negative indexes, while Unity's playback patches those too.
            if (value == null || map.Count == 0) return value;
            foreach (var f in value.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                if (f.FieldType == typeof(Entity)) f.SetValue(value, Resolve((Entity)f.GetValue(value), map));
            return value;
        }

        Entity Deferred() => new Entity { Index = nextDeferred--, Version = -1 };

        public Entity CreateEntity()
        {
            var d = Deferred();
            commands.Add((em, map) => map[d.Index] = em.CreateEntity());
            return d;
        }

        public Entity Instantiate(Entity prefab)
        {
            var d = Deferred();
            commands.Add((em, map) => map[d.Index] = em.Instantiate(Resolve(prefab, map)));
            return d;
        }

        public void DestroyEntity(Entity e) => commands.Add((em, map) => em.DestroyEntity(Resolve(e, map)));
        public void DestroyEntity(NativeArray<Entity> entities) { foreach (var e in entities.ToArray()) DestroyEntity(e); }

        public void AddComponent<T>(Entity e) => commands.Add((em, map) => em.AddComponent<T>(Resolve(e, map)));
        public void AddComponent(Entity e, ComponentType type) => commands.Add((em, map) => em.AddComponent(Resolve(e, map), type));
        public void AddComponent<T>(Entity e, T component) where T : IComponentData
        {
            object boxed = component;
            commands.Add((em, map) => em.Store.Add(Resolve(e, map), typeof(T), Remap(boxed, map)));
        }
        public void AddSharedComponent<T>(Entity e, T component) where T : struct, ISharedComponentData
            => commands.Add((em, map) => em.AddSharedComponent(Resolve(e, map), component));
        public void SetComponent<T>(Entity e, T component) where T : IComponentData
        {
            object boxed = component;
            commands.Add((em, map) =>
            {
                var target = Resolve(e, map);
                em.Store.Ref<T>(target);
                em.Store.Add(target, typeof(T), Remap(boxed, map));
            });
        }
        public void RemoveComponent<T>(Entity e) => commands.Add((em, map) => em.RemoveComponent<T>(Resolve(e, map)));
        public void RemoveComponent(Entity e, ComponentType type) => commands.Add((em, map) => em.RemoveComponent(Resolve(e, map), type));

        /// <summary>The returned buffer is recorded now; its content is copied to the entity at playback.</summary>
        public DynamicBuffer<T> AddBuffer<T>(Entity e) where T : unmanaged, IBufferElementData
        {
            var data = new BufferData<T>();
            commands.Add((em, map) =>
            {
                var target = em.Store.Buffer<T>(Resolve(e, map), true);
                for (int i = 0; i < data.Length; i++) target.Reserve(i + 1);
                Array.Copy(data.Items, target.Items, data.Length);
                target.Length = data.Length;
            });
            return new DynamicBuffer<T>(data);
        }
        public void AppendToBuffer<T>(Entity e, T element) where T : unmanaged, IBufferElementData
            => commands.Add((em, map) => new DynamicBuffer<T>(em.Store.Buffer<T>(Resolve(e, map), false)).Add(element));

        public void SetName(Entity e, FixedString64Bytes name) => commands.Add((em, map) => em.SetName(Resolve(e, map), name));

        public void Playback(EntityManager entityManager)
        {
            if (disposed) throw new InvalidOperationException("The EntityCommandBuffer has been disposed.");
            var map = new Dictionary<int, Entity>();
            foreach (var c in commands) c(entityManager, map);
            // Clearing the commands makes a second Playback do nothing; a Unity buffer with the
            // default single-playback policy throws on a second Playback instead.
            commands.Clear();
        }

        public void Dispose() { disposed = true; commands.Clear(); }
    }

    /// <summary>Plays back, on its update, every command buffer made from it since the last one.</summary>
    public abstract class EntityCommandBufferSystem : SystemBase
    {
        readonly List<EntityCommandBuffer> pending = new List<EntityCommandBuffer>();

        public EntityCommandBuffer CreateCommandBuffer()
        {
            var ecb = new EntityCommandBuffer(Allocator.TempJob);
            pending.Add(ecb);
            return ecb;
        }

        /// <summary>
        /// The handle is ignored here; Unity combines it so the system completes the producing job
        /// before it plays back that job's buffers.
        /// </summary>
        public void AddJobHandleForProducer(JobHandle producerJob) { }

        protected override void OnUpdate()
        {
            var buffers = pending.ToArray();
            pending.Clear();
            foreach (var ecb in buffers)
            {
                try { if (ecb.IsCreated) ecb.Playback(EntityManager); }
                catch (Exception e) { EntitiesLog.Exception(e); }
                ecb.Dispose();
            }
        }

        protected override void OnDestroy() { foreach (var ecb in pending) ecb.Dispose(); pending.Clear(); }
    }

    [UpdateInGroup(typeof(InitializationSystemGroup), OrderFirst = true)]
    public class BeginInitializationEntityCommandBufferSystem : EntityCommandBufferSystem { }

    [UpdateInGroup(typeof(InitializationSystemGroup), OrderLast = true)]
    public class EndInitializationEntityCommandBufferSystem : EntityCommandBufferSystem { }

    [UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
    public class BeginSimulationEntityCommandBufferSystem : EntityCommandBufferSystem { }

    [UpdateInGroup(typeof(SimulationSystemGroup), OrderLast = true)]
    public class EndSimulationEntityCommandBufferSystem : EntityCommandBufferSystem { }
}
