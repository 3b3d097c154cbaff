/*
 * Client-only ECS system that requests a single Netcode connection. It resolves the server host,
 * builds a NetworkEndpoint of the right address family, and creates an entity carrying
 * NetworkStreamRequestConnect for Netcode to act on. After a request succeeds it does nothing
 * more; a failed attempt is logged and the whole attempt is retried on the next update.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Networking.Transport;
using UnityEngine;
using System.Net;
using System.Net.Sockets;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default)]
public partial struct ClientConnectSystem : ISystem
{
    private bool _connected;
    /// <summary>
    /// Set only after the request entity is created, so exceptions and failed resolution leave it
    /// false and the attempt repeats every frame.
    /// </summary>
    private bool _connectionRequested;

    public void OnCreate(ref SystemState state)
    {
        _connected = false;
        _connectionRequested = false;
    }

    public void OnUpdate(ref SystemState state)
    {
        if (_connectionRequested) return;
        if (_connected) return;

        // Selects between parsing a fixed address and a DNS lookup of the host name.
        bool useLocalhost = false;

        string domainName = "game-server.example";
        ushort port = 7979;
        string lanIP = "10.84.95.114";

        try
        {
            IPAddress resolvedAddress = null;

            if (useLocalhost)
            {
                resolvedAddress = IPAddress.Parse(lanIP);
            }
            else
            {
                // A synchronous lookup; the first IPv4 result is preferred, and the first address
                // of any family is the fallback.
                IPAddress[] addresses = Dns.GetHostAddresses(domainName);

                foreach (var addr in addresses)
                {
                    if (addr.AddressFamily == AddressFamily.InterNetwork)
                    {
                        resolvedAddress = addr;
                        break;
                    }
                }

                if (resolvedAddress == null && addresses.Length > 0)
                {
                    resolvedAddress = addresses[0];
                }
            }

            if (resolvedAddress == null)
            {
                Debug.LogError($"[ClientConnect] Failed to resolve {domainName}");
                return;
            }

            // The endpoint family follows the resolved address, so an IPv6-only result still
            // yields a valid endpoint.
            var endpoint = NetworkEndpoint.Parse(
                resolvedAddress.ToString(),
                port,
                resolvedAddress.AddressFamily == AddressFamily.InterNetworkV6
                    ? NetworkFamily.Ipv6 : NetworkFamily.Ipv4
            );

            Debug.Log($"[ClientConnect] Connecting to {resolvedAddress}:{port}");

            var entity = state.EntityManager.CreateEntity();

            state.EntityManager.AddComponentData(
                entity,
                new NetworkStreamRequestConnect
                {
                    Endpoint = endpoint
                }
            );

            _connectionRequested = true;

            Debug.Log("[ClientConnect] ✅ Connection requested!");
        }
        catch (System.Exception ex)
        {
            // Resolution or parse failures end up here and are retried on the next update.
            Debug.LogError($"[ClientConnect] Error: {ex.Message}");
        }
    }
}
