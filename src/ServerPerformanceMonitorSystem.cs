/*
 * Measures real time between updates of the server simulation group, running first in that group,
 * and warns when a gap exceeds 50 ms.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
public partial class ServerPerformanceMonitorSystem : SystemBase
{
    double _lastRealtime;
    double _lastEntityCheck;
    int _slowUpdateCount = 0;

    protected override void OnCreate()
    {
        _lastRealtime = UnityEngine.Time.realtimeSinceStartupAsDouble;
        _lastEntityCheck = _lastRealtime;
    }

    protected override void OnUpdate()
    {
        // realtimeSinceStartupAsDouble ignores time scale, so slowing or pausing game time does
        // not hide stalls.
        double now = UnityEngine.Time.realtimeSinceStartupAsDouble;
        double gap = now - _lastRealtime;
        _lastRealtime = now;

        // Time gap between server world updates
        if (gap > 0.05)
        {
            // The count keeps growing for the world's lifetime; for example, a gap of 0.08 s logs
            // as Gap=80.0 ms.
            _slowUpdateCount++;
            Debug.LogWarning($"[SERVER PERF] Slow server update #{_slowUpdateCount} | " +
                             $"Gap={gap * 1000:F1} ms | " +
                             $"Frame={UnityEngine.Time.frameCount}");
        }

    }
}
