// Engine stand-in: Unity.NetCode components, RPC requests and ghost attributes.
using System;
using Unity.Entities;

namespace Unity.NetCode
{
    public interface IRpcCommand : IComponentData { }

    public struct NetworkConnection : IEquatable<NetworkConnection>
    {
        public int InternalId;
        public bool Equals(NetworkConnection o) => InternalId == o.InternalId;
        public override bool Equals(object obj) => obj is NetworkConnection c && Equals(c);
        public override int GetHashCode() => InternalId;
        public override string ToString() => $"NetworkConnection[id{InternalId}]";
    }

    public struct NetworkStreamConnection : IComponentData
    {
        public NetworkConnection Value;
    }

    public struct NetworkId : IComponentData
    {
        public int Value;
        public override string ToString() => $"NetworkId({Value})";
    }

    /// <summary>Marks a connection that receives snapshots and sends commands.</summary>
    public struct NetworkStreamInGame : IComponentData { }

    public enum NetworkStreamDisconnectReason : byte
    {
        ConnectionClose, Timeout, MaxConnectionAttempts, ClosedByRemote, BadProtocolVersion, InvalidRpc, AuthenticationFailure, ProtocolError
    }

    public struct NetworkStreamRequestDisconnect : IComponentData
    {
        public NetworkStreamDisconnectReason Reason;
    }

    public struct NetworkStreamRequestListen : IComponentData
    {
        public Unity.Networking.Transport.NetworkEndpoint Endpoint;
    }

    public struct NetworkStreamRequestConnect : IComponentData
    {
        public Unity.Networking.Transport.NetworkEndpoint Endpoint;
    }

    public struct CommandTarget : IComponentData
    {
        public Entity targetEntity;
    }

    public struct SendRpcCommandRequest : IComponentData
    {
        /// <summary>The connection entity to send to; Entity.Null sends to the server, or from the server to every connection.</summary>
        public Entity TargetConnection;
    }

    public struct ReceiveRpcCommandRequest : IComponentData
    {
        public Entity SourceConnection;
        public bool IsConsumed;
    }

    public struct GhostOwner : IComponentData
    {
        [GhostField] public int NetworkId;
    }

    /// <summary>The ghost identity the server gives a replicated entity.</summary>
    public struct GhostInstance : IComponentData
    {
        public int ghostId;
        public int ghostType;
        /// <summary>
        /// A plain uint here, where Unity's GhostInstance holds a NetworkTick.
        /// </summary>
        public uint spawnTick;
    }

    [Flags]
    public enum GhostPrefabType
    {
        None = 0, InterpolatedClient = 1, PredictedClient = 2, Client = 3, Server = 4, AllPredicted = 6, All = 7
    }

    /// <summary>Marks a field that is replicated from server to clients.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class GhostFieldAttribute : Attribute
    {
        public int Quantization { get; set; } = -1;
        public bool SendData { get; set; } = true;
    }

    /// <summary>Says on which ghost prefabs a component exists and to whom it is sent.</summary>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class)]
    public sealed class GhostComponentAttribute : Attribute
    {
        public GhostPrefabType PrefabType { get; set; } = GhostPrefabType.All;
        public bool SendDataForChildEntity { get; set; }
    }

    public class NetDebug
    {
        public void Log(string message) => UnityEngine.Debug.Log(message);
        public void LogWarning(string message) => UnityEngine.Debug.LogWarning(message);
        public void LogError(string message) => UnityEngine.Debug.LogError(message);
    }

    public static class ClientServerWorldExtensions
    {
        public static bool IsClient(this World world) => (world.Flags & WorldFlags.GameClient) == WorldFlags.GameClient || (world.Flags & WorldFlags.GameThinClient) == WorldFlags.GameThinClient;
        public static bool IsServer(this World world) => (world.Flags & WorldFlags.GameServer) == WorldFlags.GameServer;
        public static bool IsClient(this WorldUnmanaged world) => (world.Flags & WorldFlags.GameClient) == WorldFlags.GameClient;
        public static bool IsServer(this WorldUnmanaged world) => (world.Flags & WorldFlags.GameServer) == WorldFlags.GameServer;
    }
}
