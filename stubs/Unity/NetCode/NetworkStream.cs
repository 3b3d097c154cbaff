// Engine stand-in: Unity.NetCode transport and RPC systems over plain TCP (length-prefixed frames).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Unity.Entities;
using Unity.Networking.Transport;

namespace Unity.NetCode
{
    /// <summary>Copies unmanaged component values as bytes, and finds component types by name.</summary>
    internal static class Codec
    {
        static readonly Dictionary<Type, Func<object, byte[]>> writers = new Dictionary<Type, Func<object, byte[]>>();
        static readonly Dictionary<Type, Func<byte[], object>> readers = new Dictionary<Type, Func<byte[], object>>();
        static Dictionary<string, Type> types;

        static byte[] Write<T>(object value)
        {
            var bytes = new byte[Unsafe.SizeOf<T>()];
            Unsafe.WriteUnaligned(ref bytes[0], (T)value);
            return bytes;
        }

        static object Read<T>(byte[] bytes) => Unsafe.ReadUnaligned<T>(ref bytes[0]);

        static TDelegate Make<TDelegate>(string name, Type t) where TDelegate : Delegate =>
            (TDelegate)Delegate.CreateDelegate(typeof(TDelegate), typeof(Codec).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(t));

        public static byte[] ToBytes(object value)
        {
            var t = value.GetType();
            if (!writers.TryGetValue(t, out var w)) writers[t] = w = Make<Func<object, byte[]>>(nameof(Write), t);
            return w(value);
        }

        public static object FromBytes(Type t, byte[] bytes)
        {
            if (!readers.TryGetValue(t, out var r)) readers[t] = r = Make<Func<byte[], object>>(nameof(Read), t);
            return r(bytes);
        }

        public static Type Find(string name)
        {
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                    foreach (var t in all)
                        if (t.IsValueType && typeof(IComponentData).IsAssignableFrom(t) && t.FullName != null) types[t.FullName] = t;
                }
            }
            return types.TryGetValue(name, out var found) ? found : null;
        }

        /// <summary>Rewrites the Entity fields of a boxed component with the given mapping.</summary>
        public static object MapEntities(object boxed, Func<Entity, Entity> map)
        {
            foreach (var f in boxed.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                if (f.FieldType == typeof(Entity)) f.SetValue(boxed, map((Entity)f.GetValue(boxed)));
            return boxed;
        }
    }

    /// <summary>One TCP connection of a world and the entity that stands for it.</summary>
    internal sealed class Link
    {
        public TcpClient Client;
        public Task ConnectTask;
        public Entity Entity;
        public int Id;
        public readonly MemoryStream Incoming = new MemoryStream();
        public bool Ready => ConnectTask == null && Client != null && Client.Connected;

        /// <summary>
        /// Each frame is a four-byte length (kind byte plus payload), then the kind, then the
        /// payload, written straight to a TCP stream; Unity NetCode instead sends through Unity
        /// Transport drivers over UDP or IPC.
        /// </summary>
        public void Send(byte kind, byte[] payload)
        {
            var frame = new byte[5 + payload.Length];
            BitConverter.GetBytes(payload.Length + 1).CopyTo(frame, 0);
            frame[4] = kind;
            payload.CopyTo(frame, 5);
            Client.GetStream().Write(frame, 0, frame.Length);
        }
    }

    internal static class Frame
    {
        public const byte Welcome = 1, Rpc = 2, GhostSpawn = 3, GhostUpdate = 4, GhostDespawn = 5;
    }

    /// <summary>
    /// Listens and connects as the request entities ask, keeps one connection entity per peer, reads
    /// the peers' frames, and turns received RPCs into entities.
    /// </summary>
    [WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation | WorldSystemFilterFlags.ClientSimulation)]
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
    [UpdateBefore(typeof(FixedStepSimulationSystemGroup))]
    public partial class NetworkStreamReceiveSystem : SystemBase
    {
        public static INetworkStreamDriverConstructor DriverConstructor { get; set; }

        internal readonly List<Link> Links = new List<Link>();
        internal readonly Dictionary<byte, Action<Link, BinaryReader>> Handlers = new Dictionary<byte, Action<Link, BinaryReader>>();
        TcpListener listener;
        NetworkDriverStore driverStore;
        int nextId = 1;
        bool isServer;
        string tag;

        protected override void OnCreate()
        {
            isServer = World.IsServer();
            tag = $"[{World.Name}]";
            var constructor = DriverConstructor ?? new IPCAndSocketDriverConstructor();
            if (isServer) constructor.CreateServerDriver(World, ref driverStore, new NetDebug());
            else constructor.CreateClientDriver(World, ref driverStore, new NetDebug());
            Handlers[Frame.Welcome] = OnWelcome;
            Handlers[Frame.Rpc] = OnRpc;
            GhostRules.EnsureRegistered();
        }

        protected override void OnDestroy()
        {
            listener?.Stop();
            foreach (var link in Links) try { link.Client?.Close(); } catch (Exception) { }
            Links.Clear();
        }

        internal Link LinkOf(Entity connection) => Links.FirstOrDefault(l => l.Entity == connection);

        protected override void OnUpdate()
        {
            var em = EntityManager;
            if (driverStore.DriversCount > 0)
            {
                foreach (var e in em.CreateEntityQuery(typeof(NetworkStreamRequestListen)).ToEntityArray(Unity.Collections.Allocator.Temp))
                {
                    Listen(em.GetComponentData<NetworkStreamRequestListen>(e).Endpoint);
                    em.DestroyEntity(e);
                }
                foreach (var e in em.CreateEntityQuery(typeof(NetworkStreamRequestConnect)).ToEntityArray(Unity.Collections.Allocator.Temp))
                {
                    Connect(em.GetComponentData<NetworkStreamRequestConnect>(e).Endpoint);
                    em.DestroyEntity(e);
                }
            }

            while (listener != null && listener.Pending()) Accept(listener.AcceptTcpClient());

            foreach (var link in Links.ToList()) Poll(link);

            foreach (var e in em.CreateEntityQuery(typeof(NetworkStreamRequestDisconnect), typeof(NetworkStreamConnection)).ToEntityArray(Unity.Collections.Allocator.Temp))
            {
                var link = LinkOf(e);
                UnityEngine.Debug.Log($"{tag} Disconnecting {Describe(link)}: {em.GetComponentData<NetworkStreamRequestDisconnect>(e).Reason}");
                if (link != null) Close(link);
                else em.DestroyEntity(e);
            }
        }

        void Listen(NetworkEndpoint endpoint)
        {
            try
            {
                listener = new TcpListener(endpoint.Address, endpoint.Port);
                listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                listener.Start();
                UnityEngine.Debug.Log($"{tag} Listening on {endpoint}");
            }
            catch (SocketException ex)
            {
                listener = null;
                UnityEngine.Debug.LogError($"{tag} Failed to listen on {endpoint}: {ex.Message}");
            }
        }

        Entity NewConnectionEntity(int id)
        {
            var e = EntityManager.CreateEntity();
            EntityManager.AddComponentData(e, new NetworkStreamConnection { Value = new NetworkConnection { InternalId = id } });
            EntityManager.AddComponentData(e, new CommandTarget());
            return e;
        }

        void Accept(TcpClient client)
        {
            client.NoDelay = true;
            var link = new Link { Client = client, Id = nextId++ };
            link.Entity = NewConnectionEntity(link.Id);
            EntityManager.AddComponentData(link.Entity, new NetworkId { Value = link.Id });
            Links.Add(link);
            // The server hands out the NetworkId as soon as the socket is accepted, with no
            // protocol version exchange, unlike Unity NetCode, which sets the NetworkId only after
            // the client's version request has been checked.
            link.Send(Frame.Welcome, BitConverter.GetBytes(link.Id));
            UnityEngine.Debug.Log($"{tag} Client connected from {client.Client.RemoteEndPoint}: NetworkId {link.Id}");
        }

        void Connect(NetworkEndpoint endpoint)
        {
            var client = new TcpClient(endpoint.Address.AddressFamily) { NoDelay = true };
            var link = new Link { Client = client, Id = nextId++, ConnectTask = client.ConnectAsync(endpoint.Address, endpoint.Port) };
            link.Entity = NewConnectionEntity(link.Id);
            Links.Add(link);
            UnityEngine.Debug.Log($"{tag} Connecting to {endpoint}");
        }

        string Describe(Link link) => link == null ? "connection" : EntityManager.HasComponent<NetworkId>(link.Entity)
            ? $"NetworkId {EntityManager.GetComponentData<NetworkId>(link.Entity).Value}" : $"connection {link.Id}";

        internal void Close(Link link)
        {
            Links.Remove(link);
            try { link.Client?.Close(); } catch (Exception) { }
            if (EntityManager.Exists(link.Entity)) EntityManager.DestroyEntity(link.Entity);
        }

        void Poll(Link link)
        {
            if (link.ConnectTask != null)
            {
                if (!link.ConnectTask.IsCompleted) return;
                if (link.ConnectTask.IsFaulted)
                {
                    UnityEngine.Debug.LogError($"{tag} Connection failed: {link.ConnectTask.Exception?.GetBaseException().Message}");
                    Close(link);
                    return;
                }
                link.ConnectTask = null;
            }
            try
            {
                var socket = link.Client.Client;
                if (socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0)
                {
                    UnityEngine.Debug.Log($"{tag} {Describe(link)} disconnected");
                    Close(link);
                    return;
                }
                if (socket.Available > 0)
                {
                    var buffer = new byte[socket.Available];
                    int n = link.Client.GetStream().Read(buffer, 0, buffer.Length);
                    link.Incoming.Seek(0, SeekOrigin.End);
                    link.Incoming.Write(buffer, 0, n);
                }
                ReadFrames(link);
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException)
            {
                UnityEngine.Debug.Log($"{tag} {Describe(link)} disconnected: {ex.Message}");
                Close(link);
            }
        }

        void ReadFrames(Link link)
        {
            var data = link.Incoming.ToArray();
            int pos = 0;
            while (data.Length - pos >= 4)
            {
                int length = BitConverter.ToInt32(data, pos);
                if (data.Length - pos - 4 < length) break;
                byte kind = data[pos + 4];
                using (var reader = new BinaryReader(new MemoryStream(data, pos + 5, length - 1)))
                    if (Handlers.TryGetValue(kind, out var handler) && Links.Contains(link)) handler(link, reader);
                pos += 4 + length;
            }
            link.Incoming.SetLength(0);
            link.Incoming.Write(data, pos, data.Length - pos);
        }

        void OnWelcome(Link link, BinaryReader reader)
        {
            int id = reader.ReadInt32();
            EntityManager.AddComponentData(link.Entity, new NetworkId { Value = id });
            UnityEngine.Debug.Log($"{tag} Connected to server: NetworkId {id}");
        }

        void OnRpc(Link link, BinaryReader reader)
        {
            var type = Codec.Find(reader.ReadString());
            var bytes = reader.ReadBytes(reader.ReadInt32());
            if (type == null) return;
            var ghosts = Ghosts;
            var value = Codec.MapEntities(Codec.FromBytes(type, bytes), e => ghosts.FromGhostId(e.Index));
            var entity = EntityManager.CreateEntity();
            EntityManager.Store.Add(entity, type, value);
            EntityManager.AddComponentData(entity, new ReceiveRpcCommandRequest { SourceConnection = link.Entity });
        }

        internal GhostMap Ghosts => new GhostMap(EntityManager);
    }

    /// <summary>Entity references cross the wire as ghost ids (-1 for none).</summary>
    internal struct GhostMap
    {
        readonly EntityManager em;
        public GhostMap(EntityManager em) { this.em = em; }

        public Entity ToGhostId(Entity e) => new Entity { Index = em.Exists(e) && em.HasComponent<GhostInstance>(e) ? em.GetComponentData<GhostInstance>(e).ghostId : -1 };

        public Entity FromGhostId(int id)
        {
            if (id < 0) return Entity.Null;
            foreach (var e in em.CreateEntityQuery(typeof(GhostInstance)).ToEntityArray(Unity.Collections.Allocator.Temp))
                if (em.GetComponentData<GhostInstance>(e).ghostId == id) return e;
            return Entity.Null;
        }
    }

    /// <summary>Sends each entity that holds an RPC and a SendRpcCommandRequest to its target, then destroys it.</summary>
    [WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation | WorldSystemFilterFlags.ClientSimulation)]
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderLast = true)]
    [UpdateAfter(typeof(EndSimulationEntityCommandBufferSystem))]
    public partial class RpcSystem : SystemBase
    {
        NetworkStreamReceiveSystem receive;

        protected override void OnCreate()
        {
            receive = World.GetOrCreateSystemManaged<NetworkStreamReceiveSystem>();
            RequireForUpdate<SendRpcCommandRequest>();
        }

        protected override void OnUpdate()
        {
            var em = EntityManager;
            var ghosts = receive.Ghosts;
            foreach (var e in em.CreateEntityQuery(typeof(SendRpcCommandRequest)).ToEntityArray(Unity.Collections.Allocator.Temp))
            {
                var rpcType = em.Store.TypesOf(e).FirstOrDefault(t => typeof(IRpcCommand).IsAssignableFrom(t));
                var target = em.GetComponentData<SendRpcCommandRequest>(e).TargetConnection;
                var value = rpcType == null ? null : Codec.MapEntities(em.Store.Stores[rpcType].GetBoxed(e.Index) ?? Activator.CreateInstance(rpcType), ghosts.ToGhostId);
                em.DestroyEntity(e);
                if (rpcType == null) continue;
                var links = target == Entity.Null ? receive.Links.Where(l => l.Ready).ToList() : receive.Links.Where(l => l.Entity == target && l.Ready).ToList();
                if (links.Count == 0)
                {
                    UnityEngine.Debug.LogWarning($"[{World.Name}] Cannot send RPC {rpcType.Name} with no remote connection.");
                    continue;
                }
                var bytes = Codec.ToBytes(value);
                var payload = new MemoryStream();
                using (var w = new BinaryWriter(payload))
                {
                    // The RPC is named by its full type name, and its body is a raw byte copy of
                    // the struct, unlike Unity NetCode, which sends a registered type hash and
                    // writes the fields with the RPC's generated serializer.
                    w.Write(rpcType.FullName);
                    w.Write(bytes.Length);
                    w.Write(bytes);
                }
                foreach (var link in links)
                {
                    try { link.Send(Frame.Rpc, payload.ToArray()); }
                    catch (Exception ex) when (ex is IOException || ex is SocketException || ex is InvalidOperationException) { receive.Close(link); }
                }
            }
        }
    }
}
