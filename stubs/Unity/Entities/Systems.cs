// Engine stand-in: Unity.Entities systems (SystemState, ISystem, SystemBase) and system groups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Jobs;

namespace Unity.Entities
{
    public interface ISystem
    {
        void OnCreate(ref SystemState state) { }
        void OnUpdate(ref SystemState state) { }
        void OnDestroy(ref SystemState state) { }
    }

    /// <summary>The state of one system, managed or unmanaged; passed by ref to ISystem methods.</summary>
    public class SystemState
    {
        internal SystemState Self;
        internal readonly Type Type;
        internal readonly ComponentSystemBase Managed;
        internal readonly object Unmanaged;
        internal readonly List<EntityQuery> RequiredQueries = new List<EntityQuery>();
        internal bool Running;
        readonly World world;

        internal SystemState(World world, Type type)
        {
            Self = this;
            this.world = world;
            Type = type;
            if (typeof(ComponentSystemBase).IsAssignableFrom(type))
            {
                Managed = (ComponentSystemBase)Activator.CreateInstance(type, true);
                Managed.m_State = this;
            }
            else Unmanaged = Activator.CreateInstance(type);
        }

        public World World => world;
        public EntityManager EntityManager => world.EntityManager;
        public WorldUnmanaged WorldUnmanaged => world.Unmanaged;
        public bool Enabled { get; set; } = true;
        public JobHandle Dependency { get; set; }

        public void RequireForUpdate<T>() => RequireForUpdate(new EntityQuery(world.EntityManager.Store, new ComponentType[] { typeof(T) }));
        public void RequireForUpdate(EntityQuery query) => RequiredQueries.Add(query);
        public EntityQuery GetEntityQuery(params ComponentType[] types) => new EntityQuery(world.EntityManager.Store, types);
        public EntityQuery GetEntityQuery(params EntityQueryDesc[] desc) => new EntityQuery(world.EntityManager.Store, desc);
        public EntityQuery GetEntityQuery(in EntityQueryBuilder builder) => builder.Build(world.EntityManager);
        public ComponentLookup<T> GetComponentLookup<T>(bool isReadOnly = false) where T : unmanaged, IComponentData => new ComponentLookup<T>(world.EntityManager.Store);

        internal bool ShouldRun() => Enabled && RequiredQueries.All(q => !q.IsEmpty);

        internal void InvokeCreate()
        {
            using (SystemAPI.Enter(this))
            {
                if (Managed != null) Managed.InternalCreate();
                else ((ISystem)Unmanaged).OnCreate(ref Self);
            }
        }

        internal void InvokeDestroy()
        {
            using (SystemAPI.Enter(this))
            {
                try
                {
                    if (Running) StartStop(false);
                    if (Managed != null) Managed.InternalDestroy();
                    else ((ISystem)Unmanaged).OnDestroy(ref Self);
                }
                catch (Exception e) { EntitiesLog.Exception(e); }
            }
        }

        void StartStop(bool start)
        {
            Running = start;
            if (Managed != null) { if (start) Managed.InternalStart(); else Managed.InternalStop(); }
        }

        /// <summary>Runs the system's update if its required queries match; an exception is logged, as Unity does.</summary>
        internal void Run()
        {
            if (!world.IsCreated) return;
            bool run = ShouldRun();
            using (SystemAPI.Enter(this))
            {
                try
                {
                    if (run != Running) StartStop(run);
                    if (!run) return;
                    if (Managed != null) Managed.InternalUpdate();
                    else ((ISystem)Unmanaged).OnUpdate(ref Self);
                }
                catch (Exception e) { EntitiesLog.Exception(e); }
            }
        }
    }

    internal static class EntitiesLog
    {
        public static void Exception(Exception e) => UnityEngine.Debug.LogException(e);
    }

    public abstract class ComponentSystemBase
    {
        internal SystemState m_State;
        public World World => m_State.World;
        public EntityManager EntityManager => m_State.EntityManager;
        public WorldUnmanaged WorldUnmanaged => m_State.WorldUnmanaged;
        public bool Enabled { get => m_State.Enabled; set => m_State.Enabled = value; }
        public ref SystemState CheckedStateRef => ref m_State.Self;

        protected virtual void OnCreate() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnStartRunning() { }
        protected virtual void OnStopRunning() { }
        public virtual void Update() => m_State.Run();

        internal void InternalCreate() => OnCreate();
        internal void InternalDestroy() => OnDestroy();
        internal void InternalStart() => OnStartRunning();
        internal void InternalStop() => OnStopRunning();
        internal virtual void InternalUpdate() { }

        protected EntityQuery GetEntityQuery(params ComponentType[] types) => m_State.GetEntityQuery(types);
        protected EntityQuery GetEntityQuery(params EntityQueryDesc[] desc) => m_State.GetEntityQuery(desc);
        protected internal void RequireForUpdate<T>() => m_State.RequireForUpdate<T>();
        protected internal void RequireForUpdate(EntityQuery query) => m_State.RequireForUpdate(query);
        public ComponentLookup<T> GetComponentLookup<T>(bool isReadOnly = false) where T : unmanaged, IComponentData => m_State.GetComponentLookup<T>(isReadOnly);
    }

    public abstract class SystemBase : ComponentSystemBase
    {
        protected abstract void OnUpdate();
        public JobHandle Dependency { get => m_State.Dependency; set => m_State.Dependency = value; }
        internal override void InternalUpdate() { base.InternalUpdate(); OnUpdate(); }
    }

    public abstract class ComponentSystemGroup : SystemBase
    {
        internal readonly List<SystemState> Children = new List<SystemState>();
        bool sorted;

        public void AddSystemToUpdateList(ComponentSystemBase system) => AddSystemToUpdateList(system.m_State);
        internal void AddSystemToUpdateList(SystemState s)
        {
            if (s == m_State || Children.Contains(s)) return;
            Children.Add(s);
            sorted = false;
        }

        /// <summary>Orders children by name, then OrderFirst/OrderLast, then UpdateBefore/UpdateAfter between siblings.</summary>
        public void SortSystems()
        {
            var byName = Children.OrderBy(c => c.Type.FullName, StringComparer.Ordinal).ToList();
            int Bucket(SystemState s)
            {
                var a = s.Type.GetCustomAttributes<UpdateInGroupAttribute>().FirstOrDefault(x => x.GroupType == GetType());
                return a == null ? 1 : a.OrderFirst ? 0 : a.OrderLast ? 2 : 1;
            }
            var result = new List<SystemState>();
            foreach (var bucket in byName.GroupBy(Bucket).OrderBy(g => g.Key))
            {
                var items = bucket.ToList();
                var after = items.ToDictionary(s => s, s => new HashSet<SystemState>());
                foreach (var s in items)
                {
                    foreach (var a in s.Type.GetCustomAttributes<UpdateAfterAttribute>())
                        foreach (var o in items.Where(o => o.Type == a.SystemType)) after[s].Add(o);
                    foreach (var b in s.Type.GetCustomAttributes<UpdateBeforeAttribute>())
                        foreach (var o in items.Where(o => o.Type == b.SystemType)) after[o].Add(s);
                }
                var placed = new HashSet<SystemState>();
                while (placed.Count < items.Count)
                {
                    // When a cycle of UpdateBefore/UpdateAfter leaves no ready system, the first
                    // unplaced system in name order is taken and the cycle is broken without any
                    // error. Unity reports a circular system dependency instead.
                    var next = items.FirstOrDefault(s => !placed.Contains(s) && after[s].All(placed.Contains))
                               ?? items.First(s => !placed.Contains(s));
                    placed.Add(next);
                    result.Add(next);
                }
            }
            Children.Clear();
            Children.AddRange(result);
            sorted = true;
        }

        protected override void OnUpdate()
        {
            if (!sorted) SortSystems();
            UpdateAllSystems();
        }

        protected void UpdateAllSystems()
        {
            foreach (var child in Children.ToList())
            {
                if (child.Managed != null) child.Managed.Update();
                else child.Run();
            }
        }
    }

    [WorldSystemFilter(WorldSystemFilterFlags.Default | WorldSystemFilterFlags.Editor | WorldSystemFilterFlags.ThinClientSimulation)]
    public class InitializationSystemGroup : ComponentSystemGroup { }

    [WorldSystemFilter(WorldSystemFilterFlags.Default | WorldSystemFilterFlags.Editor | WorldSystemFilterFlags.ThinClientSimulation)]
    public class SimulationSystemGroup : ComponentSystemGroup { }

    [WorldSystemFilter(WorldSystemFilterFlags.LocalSimulation | WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.Editor,
        WorldSystemFilterFlags.LocalSimulation | WorldSystemFilterFlags.ClientSimulation)]
    public class PresentationSystemGroup : ComponentSystemGroup { }

    /// <summary>Runs its children at a fixed rate, as many steps as the frame's time holds (at most four).</summary>
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
    public class FixedStepSimulationSystemGroup : ComponentSystemGroup
    {
        public float Timestep { get; set; } = 1f / 60f;
        double accumulated;
        double elapsed;

        protected override void OnUpdate()
        {
            accumulated += World.Time.DeltaTime;
            for (int steps = 0; accumulated >= Timestep && steps < 4; steps++)
            {
                accumulated -= Timestep;
                elapsed += Timestep;
                World.PushTime(new TimeData(elapsed, Timestep));
                try { base.OnUpdate(); } finally { World.PopTime(); }
            }
            if (accumulated > Timestep) accumulated = 0;
        }
    }
}
