// Engine stand-in: Unity.NetCode ghosts. Server entities instantiated from a prefab baked with
// GhostAuthoringComponent appear in every in-game client world, are updated each tick, and disappear
// with the server entity. A ghost placed in the subscene is matched with the client's own baked copy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Unity.Collections;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;

namespace Unity.NetCode
{
    /// <summary>Marks a prefab whose instances are replicated to clients.</summary>
    public class GhostAuthoringComponent : MonoBehaviour { }

    /// <summary>The ghost prefab an entity comes from: the same number in every world that baked it.</summary>
    public struct GhostType : IComponentData
    {
        /// <summary>
        /// Set from a hash of the authoring GameObject's name, so ghost prefabs with equal names
        /// share one type; Unity's GhostType holds the prefab's GUID in four ints instead.
        /// </summary>
        public int Value;
    }

    internal static class GhostRules
    {
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        public static GhostPrefabType PrefabType(Type t) => t.GetCustomAttribute<GhostComponentAttribute>()?.PrefabType ?? GhostPrefabType.All;

        /// <summary>The fields a client takes from the server: every field of LocalTransform, the [GhostField]s of others.</summary>
        public static FieldInfo[] Replicated(Type t)
        {
            if (fields.TryGetValue(t, out var f)) return f;
            var all = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            f = t == typeof(LocalTransform) ? all : all.Where(x => x.GetCustomAttribute<GhostFieldAttribute>()?.SendData == true).ToArray();
            return fields[t] = f;
        }

        public static bool Sent(Type t) => t.IsValueType && typeof(IComponentData).IsAssignableFrom(t) && !typeof(IRpcCommand).IsAssignableFrom(t)
            && (PrefabType(t) & GhostPrefabType.Client) != 0
            && (t == typeof(LocalTransform) || Replicated(t).Length > 0 || t.GetCustomAttribute<GhostComponentAttribute>() != null);

        static int StableHash(string s)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in s) h = (h ^ c) * 16777619;
                return h;
            }
        }

        /// <summary>After baking: ghost prefabs get their GhostType and lose the components their world's side does not have.</summary>
        public static void AfterBake(World world, Dictionary<GameObject, Entity> entities, HashSet<GameObject> prefabs)
        {
            var em = world.EntityManager;
            var side = world.IsServer() ? GhostPrefabType.Server : GhostPrefabType.Client;
            foreach (var (go, e) in entities)
            {
                if (go.GetComponent<GhostAuthoringComponent>() == null) continue;
                em.AddComponentData(e, new GhostType { Value = StableHash(go.name) });
                foreach (var t in em.Store.TypesOf(e).ToList())
                    if ((PrefabType(t) & side) == 0) em.RemoveComponent(e, t);
            }
        }

        internal static void EnsureRegistered() { if (!Baking.AfterBake.Contains(AfterBake)) Baking.AfterBake.Add(AfterBake); }
    }

    /// <summary>Server: gives each ghost its GhostInstance and sends its state to every in-game connection each tick.</summary>
    [WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderLast = true)]
    [UpdateAfter(typeof(RpcSystem))]
    public partial class GhostSendSystem : SystemBase
    {
        NetworkStreamReceiveSystem receive;
        readonly Dictionary<Link, HashSet<int>> known = new Dictionary<Link, HashSet<int>>();
        int nextGhostId = 1;

        protected override void OnCreate() => receive = World.GetOrCreateSystemManaged<NetworkStreamReceiveSystem>();

        protected override void OnUpdate()
        {
            var em = EntityManager;
            var ghosts = em.CreateEntityQuery(typeof(GhostType)).ToEntityArray(Allocator.Temp).ToArray();
            foreach (var e in ghosts)
                if (!em.HasComponent<GhostInstance>(e))
                    em.AddComponentData(e, new GhostInstance { ghostId = nextGhostId++, ghostType = em.GetComponentData<GhostType>(e).Value });

            var map = receive.Ghosts;
            var updates = new List<(int id, byte[] payload)>();
            foreach (var e in ghosts)
            {
                var payload = new MemoryStream();
                using (var w = new BinaryWriter(payload))
                {
                    var gi = em.GetComponentData<GhostInstance>(e);
                    w.Write(gi.ghostId);
                    w.Write(gi.ghostType);
                    var types = em.Store.TypesOf(e).Where(GhostRules.Sent).ToList();
                    w.Write(types.Count);
                    foreach (var t in types)
                    {
                        var bytes = Codec.ToBytes(Codec.MapEntities(em.Store.Stores[t].GetBoxed(e.Index), map.ToGhostId));
                        w.Write(t.FullName);
                        w.Write(bytes.Length);
                        w.Write(bytes);
                    }
                    updates.Add((gi.ghostId, payload.ToArray()));
                }
            }

            foreach (var link in receive.Links.ToList())
            {
                if (!link.Ready || !em.Exists(link.Entity) || !em.HasComponent<NetworkStreamInGame>(link.Entity)) continue;
                if (!known.TryGetValue(link, out var sent)) known[link] = sent = new HashSet<int>();
                try
                {
                    // Each tick, every ghost's whole state goes to every in-game connection, with
                    // none of the delta compression, prioritisation or relevancy of Unity's
                    // snapshots.
                    foreach (var (id, payload) in updates) { link.Send(Frame.GhostUpdate, payload); sent.Add(id); }
                    foreach (var gone in sent.Except(updates.Select(u => u.id)).ToList())
                    {
                        link.Send(Frame.GhostDespawn, BitConverter.GetBytes(gone));
                        sent.Remove(gone);
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is System.Net.Sockets.SocketException || ex is InvalidOperationException) { receive.Close(link); }
            }
            foreach (var link in known.Keys.Where(l => !receive.Links.Contains(l)).ToList()) known.Remove(link);
        }
    }

    /// <summary>Client: spawns, updates and despawns ghosts as the server's frames say.</summary>
    [WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
    public partial class GhostReceiveSystem : SystemBase
    {
        protected override void OnCreate()
        {
            var receive = World.GetOrCreateSystemManaged<NetworkStreamReceiveSystem>();
            receive.Handlers[Frame.GhostUpdate] = (link, r) => OnUpdateFrame(receive, r);
            receive.Handlers[Frame.GhostDespawn] = (link, r) => Despawn(r.ReadInt32());
            Enabled = false;
        }

        protected override void OnUpdate() { }

        Entity Find(int ghostId) => new GhostMap(EntityManager).FromGhostId(ghostId);

        void Despawn(int ghostId)
        {
            var e = Find(ghostId);
            if (e != Entity.Null) EntityManager.DestroyEntity(e);
        }

        Entity Spawn(int ghostId, int ghostType)
        {
            var em = EntityManager;
            var prefab = em.CreateEntityQuery(new EntityQueryDesc { All = new ComponentType[] { typeof(GhostType), typeof(Prefab) } })
                .ToEntityArray(Allocator.Temp).ToArray().FirstOrDefault(p => em.GetComponentData<GhostType>(p).Value == ghostType);
            // A ghost placed in the subscene (pre-spawned) is already in this world: that copy becomes the ghost.
            var prespawned = em.CreateEntityQuery(typeof(GhostType)).ToEntityArray(Allocator.Temp).ToArray()
                .FirstOrDefault(p => em.GetComponentData<GhostType>(p).Value == ghostType && !em.HasComponent<GhostInstance>(p));
            // A pre-spawned copy is chosen only by GhostType, as the first one without
            // GhostInstance; Unity pairs each pre-spawned ghost with the server's through its own
            // baked index.
            var e = prespawned != Entity.Null ? prespawned : prefab != Entity.Null ? em.Instantiate(prefab) : em.CreateEntity();
            em.AddComponentData(e, new GhostInstance { ghostId = ghostId, ghostType = ghostType });
            // Interpolated ghosts follow the server's snapshots; the client's physics does not move them.
            if (em.HasComponent<Unity.Physics.PhysicsVelocity>(e))
                em.AddComponentData(e, new Unity.Physics.PhysicsMassOverride { IsKinematic = 1, SetVelocityToZero = 1 });
            return e;
        }

        void OnUpdateFrame(NetworkStreamReceiveSystem receive, BinaryReader r)
        {
            var em = EntityManager;
            int ghostId = r.ReadInt32(), ghostType = r.ReadInt32();
            var e = Find(ghostId);
            if (e == Entity.Null) e = Spawn(ghostId, ghostType);
            var map = receive.Ghosts;
            for (int n = r.ReadInt32(); n > 0; n--)
            {
                var type = Codec.Find(r.ReadString());
                var bytes = r.ReadBytes(r.ReadInt32());
                if (type == null) continue;
                var incoming = Codec.MapEntities(Codec.FromBytes(type, bytes), x => map.FromGhostId(x.Index));
                bool had = em.Store.Has(e, type);
                // If the client entity lacks the component, the server's whole value is added,
                // including fields without [GhostField]; Unity writes ghost fields only into
                // components the client's prefab already has.
                var local = had ? em.Store.Stores[type].GetBoxed(e.Index) : incoming;
                // The newest server value is written at once, so ghosts jump each tick; a Unity
                // client interpolates between buffered snapshots or predicts instead.
                if (had) foreach (var f in GhostRules.Replicated(type)) f.SetValue(local, f.GetValue(incoming));
                em.Store.Add(e, type, local);
            }
        }
    }
}
