/*
 * Moves elevator platforms on the server vertically between the heights in each entity's
 * ElevatorStop buffer, carrying the players standing on them. Each fixed step it rebuilds the
 * rider list by ray casting down from every player, counts down the stop wait, then advances the
 * stop index by Direction and moves toward that stop at Speed, applying the same vertical step to
 * every rider. On arrival it restarts the wait and reverses Direction at the first and last stops.
 * Running before the physics group means the ray casts use the collision world built in the
 * previous step.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using Unity.Physics;
using Unity.Physics.Systems;
using UnityEngine;

[UpdateInGroup(typeof(FixedStepSimulationSystemGroup))]
[UpdateBefore(typeof(PhysicsSystemGroup))]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial struct ServerElevatorSystem : ISystem
{
    public void OnUpdate(ref SystemState state)
    {
        float dt = SystemAPI.Time.DeltaTime;
        var collisionWorld = SystemAPI.GetSingleton<PhysicsWorldSingleton>().CollisionWorld;
        foreach (var (config, elevator, runtime, transform, entity) in SystemAPI.Query<RefRO<ElevatorConfig>, RefRW<ElevatorState>, RefRW<ElevatorRuntime>, RefRW<LocalTransform>>().WithEntityAccess())
        {
            // Riders are the players whose feet are on the platform, at most PlayerHeightThreshold above it.
            var riders = SystemAPI.GetBuffer<ElevatorPlayer>(entity);
            // Riders are rebuilt from scratch every step, so a player who steps off is dropped at
            // once.
            riders.Clear();
            foreach (var (player, playerEntity) in SystemAPI.Query<RefRO<LocalTransform>>().WithAll<PlayerStats>().WithEntityAccess())
            {
                float3 feet = player.ValueRO.Position;
                var down = new RaycastInput { Start = feet, End = feet - new float3(0f, config.ValueRO.PlayerHeightThreshold, 0f), Filter = CollisionFilter.Default };
                // Only the first hit counts, so something between the feet and the platform hides
                // the player.
                if (collisionWorld.CastRay(down, out var hit) && hit.Entity == entity)
                    riders.Add(new ElevatorPlayer { Player = playerEntity });
            }

            if (!elevator.ValueRO.IsMoving)
            {
                // Decrements and tests in one expression; the platform stays put until the wait
                // runs out.
                if ((runtime.ValueRW.WaitTimer -= dt) > 0f)
                    continue;
                // The index is advanced before moving, so it must stay inside the stop buffer; the
                // reversal at the ends keeps it there when Direction steps by one.
                elevator.ValueRW.CurrentStopIndex += elevator.ValueRO.Direction;
                elevator.ValueRW.IsMoving = true;
            }

            var stops = SystemAPI.GetBuffer<ElevatorStop>(entity);
            float toGo = stops[elevator.ValueRO.CurrentStopIndex].Y - transform.ValueRO.Position.y;
            // Example: Speed 2, dt 0.02 limits a step to 0.04; with toGo 0.05 the step is 0.04,
            // leaving 0.01.
            float step = math.clamp(toGo, -config.ValueRO.Speed * dt, config.ValueRO.Speed * dt);
            // If that remainder is within ArrivalThreshold, the step becomes the full distance so
            // the platform lands exactly on the stop height.
            bool arrived = math.abs(toGo - step) <= config.ValueRO.ArrivalThreshold;
            if (arrived)
                step = toGo;
            transform.ValueRW.Position.y += step;
            foreach (var rider in riders)
            {
                var riderTransform = SystemAPI.GetComponent<LocalTransform>(rider.Player);
                riderTransform.Position.y += step;
                SystemAPI.SetComponent(rider.Player, riderTransform);
            }
            if (!arrived)
                continue;

            elevator.ValueRW.IsMoving = false;
            runtime.ValueRW.WaitTimer = config.ValueRO.WaitTime;
            // It turns at the first and the last stop.
            if (elevator.ValueRO.CurrentStopIndex == 0 || elevator.ValueRO.CurrentStopIndex == stops.Length - 1)
                elevator.ValueRW.Direction = -elevator.ValueRO.Direction;
        }
    }

    /// <summary>
    /// Sets or clears the bit for the "Player" layer in the collider's CollidesWith mask and writes
    /// the filter back; invalid colliders are left untouched.
    /// </summary>
    private void SetCollisionWithPlayer(RefRW<PhysicsCollider> collider, bool enable)
    {
        if (!collider.ValueRO.IsValid)
            return;

        var playerLayer = LayerMask.NameToLayer("Player");
        var playerMask = (uint)(1 << playerLayer);

        var filter = collider.ValueRO.Value.Value.GetCollisionFilter();

        if (enable)
            filter.CollidesWith |= playerMask;
        else
            filter.CollidesWith &= ~playerMask;

        collider.ValueRO.Value.Value.SetCollisionFilter(filter);
    }
}
