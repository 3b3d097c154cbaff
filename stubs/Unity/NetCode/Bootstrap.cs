// Engine stand-in: Unity.NetCode ClientServerBootstrap, which makes the server and client worlds.
using System.Collections.Generic;
using System.Linq;
using Unity.Entities;

namespace Unity.NetCode
{
    public class ClientServerBootstrap
    {
        public enum PlayType { ClientAndServer = 0, Client = 1, Server = 2 }

        /// <summary>Which worlds the default bootstrap makes; the host sets it from its mode.</summary>
        public static PlayType RequestedPlayType { get; set; } = PlayType.ClientAndServer;

        static readonly List<World> clientWorlds = new List<World>();
        static readonly List<World> serverWorlds = new List<World>();

        public static List<World> ClientWorlds { get { clientWorlds.RemoveAll(w => !w.IsCreated); return clientWorlds; } }
        public static List<World> ServerWorlds { get { serverWorlds.RemoveAll(w => !w.IsCreated); return serverWorlds; } }
        public static World ServerWorld => ServerWorlds.FirstOrDefault();
        public static World ClientWorld => ClientWorlds.FirstOrDefault();

        public virtual bool Initialize(string defaultWorldName)
        {
            CreateDefaultClientServerWorlds();
            return true;
        }

        protected virtual void CreateDefaultClientServerWorlds()
        {
            if (RequestedPlayType != PlayType.Client) CreateServerWorld("ServerWorld");
            if (RequestedPlayType != PlayType.Server) CreateClientWorld("ClientWorld");
        }

        public static World CreateServerWorld(string name)
        {
            var world = DefaultWorldInitialization.CreateWorld(name, WorldFlags.GameServer, WorldSystemFilterFlags.ServerSimulation);
            serverWorlds.Add(world);
            World.DefaultGameObjectInjectionWorld ??= world;
            return world;
        }

        public static World CreateClientWorld(string name)
        {
            var world = DefaultWorldInitialization.CreateWorld(name, WorldFlags.GameClient, WorldSystemFilterFlags.ClientSimulation);
            clientWorlds.Add(world);
            World.DefaultGameObjectInjectionWorld ??= world;
            return world;
        }
    }
}
