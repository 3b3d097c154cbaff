/*
 * When the server world is created, logs the working paths and asks netcode to listen on every
 * IPv4 address at port 7979 by creating a NetworkStreamRequestListen entity.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Networking.Transport;
using UnityEngine;
using System.IO;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial struct ServerListenSystem : ISystem
{
    public void OnCreate(ref SystemState state)
    {
        Debug.Log("SERVER STARTING");
        Debug.Log($"[SERVER] Working Directory: {Directory.GetCurrentDirectory()}");
        Debug.Log($"[SERVER] Persistent Data Path: {Application.persistentDataPath}");
        
        var e = state.EntityManager.CreateEntity();

        state.EntityManager.AddComponentData(e,
            new NetworkStreamRequestListen
            {
                Endpoint = NetworkEndpoint.AnyIpv4.WithPort(7979)
            });

        Debug.Log("SERVER LISTENING ON 7979");
    }

    /// <summary>
    /// Does nothing per update; the listen request is issued only once, in OnCreate.
    /// </summary>
    public void OnUpdate(ref SystemState state)
    {
        
    }
}
