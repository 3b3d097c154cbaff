// Engine stand-in: Unity.Networking.Transport endpoints and settings, and the netcode driver construction hooks.
using System;
using System.Collections.Generic;
using System.Net;
using Unity.Entities;
using Unity.NetCode;

namespace Unity.Networking.Transport
{
    public enum NetworkFamily { Invalid = 0, Ipv4 = 2, Ipv6 = 23 }

    public struct NetworkEndpoint
    {
        public IPAddress Address;
        public ushort Port;

        public static NetworkEndpoint AnyIpv4 => new NetworkEndpoint { Address = IPAddress.Any };
        public bool IsValid => Address != null;
        public NetworkFamily Family => Address == null ? NetworkFamily.Invalid : Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 ? NetworkFamily.Ipv6 : NetworkFamily.Ipv4;
        public NetworkEndpoint WithPort(ushort port) => new NetworkEndpoint { Address = Address, Port = port };

        public static NetworkEndpoint Parse(string address, ushort port, NetworkFamily family = NetworkFamily.Ipv4)
            => TryParse(address, port, out var ep, family) ? ep : default;

        public static bool TryParse(string address, ushort port, out NetworkEndpoint endpoint, NetworkFamily family = NetworkFamily.Ipv4)
        {
            endpoint = default;
            if (!IPAddress.TryParse(address, out var ip)) return false;
            if ((family == NetworkFamily.Ipv4) != (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)) return false;
            endpoint = new NetworkEndpoint { Address = ip, Port = port };
            return true;
        }

        public override string ToString() => IsValid ? $"{Address}:{Port}" : "invalid";
    }

    /// <summary>The settings a driver is made with; the secure parameters are kept as given.</summary>
    public class NetworkSettings
    {
        public string ServerCertificate, ServerPrivateKey, CaCertificate, ServerName;
        public bool Secure => CaCertificate != null || ServerCertificate != null;
    }

    public static class SecureParameterExtensions
    {
        public static NetworkSettings WithSecureClientParameters(this NetworkSettings settings, string caCertificate, string serverName)
        {
            settings.CaCertificate = caCertificate;
            settings.ServerName = serverName;
            return settings;
        }

        public static NetworkSettings WithSecureServerParameters(this NetworkSettings settings, string certificate, string privateKey)
        {
            settings.ServerCertificate = certificate;
            settings.ServerPrivateKey = privateKey;
            return settings;
        }
    }
}

namespace Unity.Networking.Transport.TLS
{
    /// <summary>The game names this namespace; the secure parameters themselves are in SecureParameterExtensions.</summary>
    internal static class SecureNamespace { }
}

namespace Unity.NetCode.LowLevel.Unsafe
{
    /// <summary>The game names this namespace; nothing in it is called outside generated code.</summary>
    internal static class LowLevelNamespace { }
}

namespace Unity.NetCode
{
    using Unity.Networking.Transport;

    /// <summary>The drivers a world registered; the stand-in's transport is TCP whatever the settings ask.</summary>
    public struct NetworkDriverStore
    {
        internal List<NetworkSettings> Drivers;
        public int DriversCount => Drivers?.Count ?? 0;
    }

    public interface INetworkStreamDriverConstructor
    {
        void CreateClientDriver(World world, ref NetworkDriverStore driver, NetDebug netDebug);
        void CreateServerDriver(World world, ref NetworkDriverStore driver, NetDebug netDebug);
    }

    public static class DefaultDriverBuilder
    {
        /// <summary>
        /// The packet delay, packet drop and player count arguments are ignored and empty settings
        /// are returned, unlike Unity NetCode, which uses them to configure the transport.
        /// </summary>
        public static NetworkSettings GetNetworkClientSettings(int clientPacketDelay = 0, int clientPacketDrop = 0) => new NetworkSettings();
        public static NetworkSettings GetNetworkServerSettings(int playerCount = 0) => new NetworkSettings();

        /// <summary>
        /// Registering only adds the settings to the list, so DriversCount counts the calls; no UDP
        /// driver or socket is made, unlike Unity NetCode.
        /// </summary>
        static void Register(ref NetworkDriverStore store, NetworkSettings settings) => (store.Drivers ??= new List<NetworkSettings>()).Add(settings);
        public static void RegisterClientUdpDriver(World world, ref NetworkDriverStore driverStore, NetDebug netDebug, NetworkSettings settings) => Register(ref driverStore, settings);
        public static void RegisterServerUdpDriver(World world, ref NetworkDriverStore driverStore, NetDebug netDebug, NetworkSettings settings) => Register(ref driverStore, settings);
    }

    public class IPCAndSocketDriverConstructor : INetworkStreamDriverConstructor
    {
        public void CreateClientDriver(World world, ref NetworkDriverStore driver, NetDebug netDebug)
            => DefaultDriverBuilder.RegisterClientUdpDriver(world, ref driver, netDebug, DefaultDriverBuilder.GetNetworkClientSettings());
        public void CreateServerDriver(World world, ref NetworkDriverStore driver, NetDebug netDebug)
            => DefaultDriverBuilder.RegisterServerUdpDriver(world, ref driver, netDebug, DefaultDriverBuilder.GetNetworkServerSettings());
    }
}
