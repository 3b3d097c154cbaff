// Engine stand-in: Unity.Entities World, WorldUnmanaged, WorldFlags, TimeData and world population.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Unity.Entities
{
    /// <summary>
    /// Keeps a static list of live worlds, each owning one EntityManager, a type-keyed table of its
    /// systems, and a current time that a pushed time can hide. DefaultWorldInitialization scans
    /// loaded assemblies for systems whose filter flags match and creates the three root groups and
    /// those systems. It files each system under the group named by UpdateInGroup, or
    /// SimulationSystemGroup otherwise, then sorts every group. Update runs whichever root groups
    /// exist, in initialization, simulation, presentation order, and Dispose destroys systems
    /// newest first.
    /// </summary>
    [Flags]
    public enum WorldFlags
    {
        None = 0, Live = 1, Editor = 3, Game = 5, Simulation = 9, Conversion = 16, Staging = 32, Shadow = 64,
        Streaming = 128, GameServer = 257, GameClient = 513, GameThinClient = 1025
    }

    public struct TimeData
    {
        public double ElapsedTime;
        public float DeltaTime;
        public TimeData(double elapsedTime, float deltaTime) { ElapsedTime = elapsedTime; DeltaTime = deltaTime; }
    }

    public class World : IDisposable
    {
        static readonly List<World> s_All = new List<World>();
        public static IReadOnlyList<World> All => s_All;
        public static World DefaultGameObjectInjectionWorld { get; set; }

        public string Name { get; }
        public WorldFlags Flags { get; }
        public bool IsCreated { get; private set; }
        public EntityManager EntityManager { get; }
        public WorldUnmanaged Unmanaged => new WorldUnmanaged(this);
        public TimeData Time => timeStack.Count > 0 ? timeStack.Peek() : time;
        public override string ToString() => Name;

        internal readonly Dictionary<Type, SystemState> SystemsByType = new Dictionary<Type, SystemState>();
        internal readonly List<SystemState> Systems = new List<SystemState>();
        internal WorldSystemFilterFlags FilterFlags = WorldSystemFilterFlags.Default;
        TimeData time;
        readonly Stack<TimeData> timeStack = new Stack<TimeData>();

        public World(string name, WorldFlags flags = WorldFlags.Simulation)
        {
            Name = name;
            Flags = flags;
            EntityManager = new EntityManager(new EntityStore { World = this });
            IsCreated = true;
            s_All.Add(this);
        }

        public void SetTime(TimeData newTimeData) => time = newTimeData;
        public void PushTime(TimeData newTimeData) => timeStack.Push(newTimeData);
        public void PopTime() => timeStack.Pop();

        public T GetExistingSystemManaged<T>() where T : ComponentSystemBase => (T)GetExistingSystemManaged(typeof(T));
        public ComponentSystemBase GetExistingSystemManaged(Type type) => SystemsByType.TryGetValue(type, out var s) ? s.Managed : null;
        public T GetOrCreateSystemManaged<T>() where T : ComponentSystemBase => (T)GetOrCreateSystemManaged(typeof(T));
        public ComponentSystemBase GetOrCreateSystemManaged(Type type) => GetOrCreate(type).Managed;

        internal SystemState GetOrCreate(Type type) => SystemsByType.TryGetValue(type, out var s) ? s : Create(type);

        internal SystemState Create(Type type)
        {
            var state = new SystemState(this, type);
            SystemsByType[type] = state;
            Systems.Add(state);
            state.InvokeCreate();
            return state;
        }

        /// <summary>Updates the root groups, as the player loop does each frame.</summary>
        public void Update()
        {
            // In Unity a time system inside the initialization group sets the world's time, but
            // this stub advances it here from UnityEngine.Time.deltaTime. With ElapsedTime 1.0 and
            // a delta of 0.02, the groups see ElapsedTime 1.02 and DeltaTime 0.02, unless a time
            // pushed with PushTime hides it.
            float dt = UnityEngine.Time.deltaTime;
            SetTime(new TimeData(time.ElapsedTime + dt, dt));
            foreach (var root in new[] { typeof(InitializationSystemGroup), typeof(SimulationSystemGroup), typeof(PresentationSystemGroup) })
                if (SystemsByType.TryGetValue(root, out var s)) s.Managed.Update();
        }

        public void Dispose()
        {
            if (!IsCreated) return;
            for (int i = Systems.Count - 1; i >= 0; i--) Systems[i].InvokeDestroy();
            Systems.Clear();
            SystemsByType.Clear();
            IsCreated = false;
            s_All.Remove(this);
            if (DefaultGameObjectInjectionWorld == this) DefaultGameObjectInjectionWorld = null;
        }

        public static void DisposeAllWorlds() { foreach (var w in s_All.ToList()) w.Dispose(); }
    }

    public struct WorldUnmanaged
    {
        readonly World world;
        internal WorldUnmanaged(World w) { world = w; }
        public EntityManager EntityManager => world.EntityManager;
        public TimeData Time => world.Time;
        public WorldFlags Flags => world.Flags;
        public FixedName Name => new FixedName(world.Name);
        public bool IsCreated => world != null && world.IsCreated;
        internal World World => world;
        public struct FixedName
        {
            readonly string s;
            public FixedName(string s) { this.s = s; }
            public override string ToString() => s;
        }
    }

    /// <summary>Fills a world with the systems of every loaded assembly that its filter lets in.</summary>
    public static class DefaultWorldInitialization
    {
        public static IReadOnlyList<Type> GetAllSystems(WorldSystemFilterFlags filterFlags)
        {
            var result = new List<Type>();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                {
                    if (t.IsAbstract || t.ContainsGenericParameters) continue;
                    bool isSystem = typeof(ComponentSystemBase).IsAssignableFrom(t) || (t.IsValueType && typeof(ISystem).IsAssignableFrom(t));
                    if (isSystem && (SystemFlags(t) & filterFlags) != 0) result.Add(t);
                }
            }
            return result.OrderBy(t => t.FullName, StringComparer.Ordinal).ToList();
        }

        internal static Type GroupOf(Type t) => t.GetCustomAttributes<UpdateInGroupAttribute>().FirstOrDefault()?.GroupType
            ?? (IsRoot(t) ? null : typeof(SimulationSystemGroup));

        internal static bool IsRoot(Type t) => t == typeof(InitializationSystemGroup) || t == typeof(SimulationSystemGroup) || t == typeof(PresentationSystemGroup);

        /// <summary>A system's own filter, or else its group's default for children.</summary>
        internal static WorldSystemFilterFlags SystemFlags(Type t)
        {
            var own = t.GetCustomAttribute<WorldSystemFilterAttribute>(true);
            if (own != null) return own.FilterFlags;
            var group = GroupOf(t);
            if (group == null) return WorldSystemFilterFlags.Default;
            return group.GetCustomAttribute<WorldSystemFilterAttribute>(true)?.ChildDefaultFilterFlags ?? WorldSystemFilterFlags.Default;
        }

        public static void AddSystemsToRootLevelSystemGroups(World world, IReadOnlyList<Type> systems)
        {
            foreach (var root in new[] { typeof(InitializationSystemGroup), typeof(SimulationSystemGroup), typeof(PresentationSystemGroup) })
                world.GetOrCreate(root);
            foreach (var t in systems) world.GetOrCreate(t);
            foreach (var s in world.Systems.ToList())
            {
                var g = GroupOf(s.Type);
                if (g == null) continue;
                var group = world.GetOrCreate(g).Managed as ComponentSystemGroup;
                group?.AddSystemToUpdateList(s);
            }
            foreach (var g in world.Systems.Select(s => s.Managed).OfType<ComponentSystemGroup>().ToList()) g.SortSystems();
        }

        /// <summary>Creates a world holding every system whose filter matches.</summary>
        public static World CreateWorld(string name, WorldFlags flags, WorldSystemFilterFlags filter)
        {
            var world = new World(name, flags) { FilterFlags = filter };
            AddSystemsToRootLevelSystemGroups(world, GetAllSystems(filter));
            return world;
        }
    }
}
