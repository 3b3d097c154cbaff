// The scene, elevator part: the elevator with three stops near the spawn (subscene), the
// RealTimeDayNightCycle and the fog volume (client scene). The fog window's hours are
// FOG_START_HOUR and FOG_END_HOUR when set, so a script can pick hours that hold now.
using System;
using System.Collections.Generic;
using System.Globalization;
using Unity.NetCode;
using UnityEngine;

public static partial class Scene
{
    static partial void SubsceneElevator(List<GameObject> subscene)
    {
        // The platform: a flat 6 x 6 m heightfield from this corner, 10 cm above the ground at the lowest stop.
        var elevator = Authoring(subscene, "Elevator", new Vector3(389f, Ground + 0.1f, 303f));
        elevator.AddComponent<GhostAuthoringComponent>();
        elevator.AddComponent<Terrain>().terrainData = new TerrainData { size = new Vector3(6f, 1f, 6f) };
        elevator.AddComponent<TerrainAuthoring>();
        elevator.AddComponent<ElevatorAuthoring>().stopYPositions = new[] { Ground + 0.1f, Ground + 5f, Ground + 10f };
    }

    static partial void ClientElevator()
    {
        Make("DayNightCycle").AddComponent<RealTimeDayNightCycle>();
        var fog = Make("FogVolume");
        fog.AddComponent<VolumetricFogVolume>();
        var controller = fog.AddComponent<LocalFogController>();
        controller.playOnStart = false;
        controller.minFogTime = controller.maxFogTime = 0.5f;
        controller.startHour = Hour("FOG_START_HOUR", controller.startHour);
        controller.endHour = Hour("FOG_END_HOUR", controller.endHour);
    }

    static float Hour(string variable, float hour) =>
        float.TryParse(Environment.GetEnvironmentVariable(variable), NumberStyles.Float, CultureInfo.InvariantCulture, out var h) ? h : hour;
}
