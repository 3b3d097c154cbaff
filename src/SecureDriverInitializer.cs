/*
 * Replaces netcode's default network driver setup with UDP drivers built with TLS parameters,
 * which the log calls DTLS. The client reads a CA certificate from StreamingAssets and passes it
 * with a fixed server name. The server reads its certificate and private key from the data folder.
 * SecureDriverInitializer assigns the constructor at startup, before the splash screen.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Networking.Transport;
using Unity.Networking.Transport.TLS;
using UnityEngine;
using System.IO;

public class SecureDriverConstructor : INetworkStreamDriverConstructor
{
    private const string ServerName = "game-server.example";

    public void CreateClientDriver(World world, ref NetworkDriverStore driverStore, NetDebug netDebug)
    {
        var settings = DefaultDriverBuilder.GetNetworkClientSettings();

        string caCertPath = Path.Combine(Application.streamingAssetsPath, "Certificates", "ca.pem");
        // File.ReadAllText throws if the file is missing, which stops creation of the client
        // driver.
        string caCert = File.ReadAllText(caCertPath);
        
        settings.WithSecureClientParameters(
            caCert,
            ServerName
        );

        Debug.Log("[DTLS] Client secure driver configured");
        DefaultDriverBuilder.RegisterClientUdpDriver(world, ref driverStore, netDebug, settings);
    }

    public void CreateServerDriver(World world, ref NetworkDriverStore driverStore, NetDebug netDebug)
    {
        var settings = DefaultDriverBuilder.GetNetworkServerSettings();

        // Uses Application.dataPath rather than the streaming assets folder the client uses, so
        // these files are looked up under the server build's data folder.
        string certPath = Path.Combine(Application.dataPath, "Certificates", "server.pem");
        string keyPath = Path.Combine(Application.dataPath, "Certificates", "server-key.pem");

        string cert = File.ReadAllText(certPath);
        string privateKey = File.ReadAllText(keyPath);

        settings.WithSecureServerParameters(
            cert,
            privateKey
        );

        Debug.Log("[DTLS] Server secure driver configured");
        DefaultDriverBuilder.RegisterServerUdpDriver(world, ref driverStore, netDebug, settings);
    }
}

// Auto-inject the driver constructor before netcode initializes
public static class SecureDriverInitializer
{
    /// <summary>
    /// Runs before the first scene loads, so later driver creation goes through this constructor.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSplashScreen)]
    static void Initialize()
    {
        // Force custom driver
        NetworkStreamReceiveSystem.DriverConstructor = new SecureDriverConstructor();
        Debug.Log("[Network] Custom driver constructor registered");
    }
}
