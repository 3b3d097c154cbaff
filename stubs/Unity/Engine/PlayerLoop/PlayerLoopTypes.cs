// Engine stand-in: UnityEngine.PlayerLoop namespace (the game only imports it; EngineLoop runs the frame phases).
namespace UnityEngine.PlayerLoop
{
    /// <summary>Marks the time-update phase of the player loop.</summary>
    public struct TimeUpdate { }
}
