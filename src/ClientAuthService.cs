/*
 * Implements the client side of login. A static helper converts between byte arrays and lowercase
 * hex, and hashes a password concatenated with a salt using SHA-256. A client-world system waits
 * for a connection, creates a ClientAuthState singleton on its first pass and then, once
 * credentials exist, sends a single AuthRequestRpc to the server. All entity changes go through
 * the begin-simulation command buffer, so they appear only on a later frame. This system itself
 * only ever sets NotStarted and Requesting.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

public static class ClientAuthService
{
    #region Client Side
    /// <summary>
    /// Converts byte array to hex string.
    /// </summary>
    public static string ByteArrayToHexString(byte[] bytes)
    {
        // Capacity is two characters per byte. The "x2" format gives zero-padded lowercase, so 10
        // becomes "0a".
        StringBuilder hex = new StringBuilder(bytes.Length * 2);
        foreach (byte b in bytes)
        {
            hex.Append(b.ToString("x2"));
        }
        return hex.ToString();
    }

    /// <summary>
    /// Converts hex string back to byte array.
    /// </summary>
    public static byte[] HexStringToByteArray(string hex)
    {
        // Each character pair is read as one base-16 byte, so "0aff" becomes {10, 255}. An
        // odd-length input makes the last Substring call throw.
        int length = hex.Length;
        byte[] bytes = new byte[length / 2];
        for (int i = 0; i < length; i += 2)
        {
            bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
        }
        return bytes;
    }

    /// <summary>
    /// Computes hash using a simple hex-encoded salt (SHA256).
    /// Format: SHA256(password + saltHex)
    /// </summary>
    public static string HashPasswordWithSalt(string password, string salt)
    {
        using (SHA256 sha = SHA256.Create())
        {
            // The salt is appended as text, not decoded from hex. The UTF-8 bytes of the combined
            // string are hashed into 64 lowercase hex characters.
            string combined = password + salt;
            byte[] hash = sha.ComputeHash(
                Encoding.UTF8.GetBytes(combined));
            return ByteArrayToHexString(hash);
        }
    }
    #endregion
}

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class ClientAuthSystem : SystemBase
{
    private BeginSimulationEntityCommandBufferSystem _ecbSystem;

    #region Client Side
    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<
            BeginSimulationEntityCommandBufferSystem>();

        // The system stays idle until the client has a NetworkId, meaning it is connected.
        RequireForUpdate<NetworkId>();
    }

    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        var ecb = _ecbSystem.CreateCommandBuffer();

        // Only process if connected
        if (!SystemAPI.HasSingleton<NetworkId>())
        {
            return;
        }

        // Ensure singleton exists
        if (!SystemAPI.TryGetSingleton(out ClientAuthState authState))
        {
            // The state is created through the command buffer, so TryGetSingleton keeps failing
            // until playback. Returning here keeps the system from working on state that does not
            // exist yet.
            var entity = ecb.CreateEntity();
            ecb.AddComponent(entity, new ClientAuthState
            {
                Status = AuthStatus.NotStarted,
                LastAttemptTime = 0
            });
            _ecbSystem.AddJobHandleForProducer(Dependency);
            return;
        }

        // Nothing to do once authenticated.
        if (authState.Status == AuthStatus.Authenticated)
        {
            return;
        }

        // LastAttemptTime starts at 0, so even the first request waits until world time reaches 1
        // second. For example, if the state appeared at 0.3, nothing is sent before 1.0.
        float currentTime = (float)World.Unmanaged.Time.ElapsedTime;

        // Send only if enough time has passed (1 second)
        if (currentTime - authState.LastAttemptTime < 1f)
        {
            return; // Wait
        }

        // Check if credentials are available
        if (!SystemAPI.TryGetSingleton(out AuthCredentials credentials))
        {
            return;
        }

        // Only NotStarted sends a request. Once Requesting, this system never resends, whatever
        // time passes.
        if (authState.Status == AuthStatus.NotStarted)
        {
            Entity req = ecb.CreateEntity();
            ecb.AddComponent(req, new AuthRequestRpc
            {
                Username = credentials.Username,
                Password = credentials.Password
            });
            // A default SendRpcCommandRequest with no target connection sends the RPC from the
            // client to the server.
            ecb.AddComponent(req, new SendRpcCommandRequest());

            authState.Status = AuthStatus.Requesting;
            authState.Username = credentials.Username;
            authState.LastAttemptTime = currentTime;

            // Update the singleton
            UpdateAuthState(ecb, authState);

            // An empty PendingAuthRequest entity is created with every sent request. This system
            // never reads it.
            var pendingEntity = ecb.CreateEntity();
            ecb.AddComponent(pendingEntity, new PendingAuthRequest());
            _ecbSystem.AddJobHandleForProducer(Dependency);
        }
    }

    /// <summary>
    /// GetSingletonEntity requires exactly one ClientAuthState. The new value is written through
    /// the command buffer, so it is seen only after playback.
    /// </summary>
    private void UpdateAuthState(EntityCommandBuffer ecb, ClientAuthState authState)
    {
        var entity = SystemAPI.GetSingletonEntity<ClientAuthState>();
        ecb.SetComponent(entity, authState);
    }
    #endregion
}
