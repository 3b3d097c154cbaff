/*
 * Client-only cleanup: on each update where no NetworkStreamInGame singleton is found, every
 * EntityPositionFollower object in the scene is destroyed with its GameObject, so visuals made for
 * ghosts don't outlive the connection.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial struct CleanupVisualsOnDisconnectSystem : ISystem
{
    public void OnUpdate(ref SystemState state)
    {
        bool hasConnection = SystemAPI.HasSingleton<NetworkStreamInGame>();
        if (hasConnection)
            return;

        var followers = Object.FindObjectsByType<EntityPositionFollower>(FindObjectsSortMode.None);
        if (followers != null)
        {
            foreach (var follower in followers)
            {
                if (follower != null && follower.gameObject != null)
                {
                    Object.Destroy(follower.gameObject);
                }
            }
        }
    }
}
