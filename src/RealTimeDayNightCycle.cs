using UnityEngine;

/// <summary>
/// Scene singleton with the server's wall-clock time. The ServerTimeSync RPC sets it once on join;
/// from then on it runs in real time from the moment it arrived.
/// </summary>
public class RealTimeDayNightCycle : MonoBehaviour
{
    public static RealTimeDayNightCycle Instance;

    public bool HasServerTime { get; private set; }

    private long serverTimeTicks;
    private float receivedAt;

    void Awake()
    {
        Instance = this;
    }

    public void SetServerTime(long ticks)
    {
        serverTimeTicks = ticks;
        receivedAt = Time.realtimeSinceStartup;
        HasServerTime = true;
    }

    /// <summary>
    /// The server's hour of day, from 0 up to (not including) 24.
    /// </summary>
    public float GetCurrentHour()
    {
        var now = new System.DateTime(serverTimeTicks).AddSeconds(Time.realtimeSinceStartup - receivedAt);
        return (float)now.TimeOfDay.TotalHours;
    }
}
