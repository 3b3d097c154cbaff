using Unity.Entities;
using Unity.Transforms;
using Unity.Physics;
using UnityEngine;
using Unity.Burst;
using Unity.Collections;
using Unity.Mathematics;

/// <summary>
/// Elevator Authoring - Configure an elevator entity in the world
/// Add this to a GameObject, set stop positions in the inspector, then bake
/// </summary>
public class ElevatorAuthoring : MonoBehaviour
{
    [Header("Player Detection")]
    [Min(0.01f)]
    public float playerHeightThreshold = 1.0f;

    [Header("Movement")]
    [Min(0.01f)]
    public float speed = 2f;
    [Min(0f)]
    public float waitTime = 3f;
    [Min(0.001f)]
    public float arrivalThreshold = 0.1f;

    [Header("Stops - World Y Positions")]
    public float[] stopYPositions = new float[] { 0f, 5f, 10f };

    /// <summary>
    /// Baker converts MonoBehaviour to ECS Entity with components
    /// </summary>
    public class Baker : Baker<ElevatorAuthoring>
    {
        /// <summary>
        /// Runs once per authoring object at bake time, and only the values read here reach the
        /// runtime components.
        /// </summary>
        public override void Bake(ElevatorAuthoring authoring)
        {
            // Dynamic usage keeps a runtime transform on the entity so the elevator can be moved
            // after baking.
            var entity = GetEntity(TransformUsageFlags.Dynamic);

            // Make kinematic so it moves with physics
            // PhysicsMassOverride for proper physics integration
            AddComponent(entity, new PhysicsMassOverride
            {
                IsKinematic = 1
            });

            // Add PhysicsMass using kinematic factory
            AddComponent(entity, PhysicsMass.CreateKinematic(
                MassProperties.UnitSphere));

            // Tag for identification
            AddComponent<ElevatorTag>(entity);

            // Flattened config component
            AddComponent(entity, new ElevatorConfig
            {
                Speed = authoring.speed,
                WaitTime = authoring.waitTime,
                ArrivalThreshold = authoring.arrivalThreshold,
                PlayerHeightThreshold = authoring.playerHeightThreshold
            });

            // Stops buffer
            var stopsBuffer = AddBuffer<ElevatorStop>(entity);
            // A null array bakes an empty stop buffer rather than failing.
            if (authoring.stopYPositions != null)
            {
                foreach (var y in authoring.stopYPositions)
                {
                    // Stops keep inspector order with no sorting or deduplication, so stop indices
                    // refer to positions in this order.
                    stopsBuffer.Add(new ElevatorStop { Y = y });
                }
            }

            // Players standing on elevator buffer
            AddBuffer<ElevatorPlayer>(entity);

            // Runtime state components
            AddComponent(entity, new ElevatorState
            {
                CurrentStopIndex = 0,
                Direction = 1,
                IsMoving = false
            });
            // The elevator starts idle at stop index 0 with Direction 1 and no pending wait.
            AddComponent(entity, new ElevatorRuntime
            {
                WaitTimer = 0f
            });
        }
    }
}
