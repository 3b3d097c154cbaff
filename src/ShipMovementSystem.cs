/*
 * Runs on the server each simulation frame and moves every Ship entity according to its ShipInput.
 * Input axes are sanitized first. Forward speed then eases toward a throttle-derived target or
 * decays, and is written back to ShipSpeed when that component exists. Yaw rotates the ship about
 * world up, and lift moves it vertically. Entities whose IsInShip names the moved ship are then
 * shifted by the same rigid motion so they ride along.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Transforms;
using Unity.Mathematics;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial struct ShipMovementSystem : ISystem
{
    public void OnUpdate(ref SystemState state)
    {
        float dt = state.WorldUnmanaged.Time.DeltaTime;

        foreach (var (input, transform, entity) in SystemAPI
            .Query<RefRO<ShipInput>, RefRW<LocalTransform>>()
            .WithAll<Ship>()
            .WithEntityAccess())
        {
            var shipInput = input.ValueRO;
            float throttle = AxisValue(shipInput.Throttle);
            float yaw = AxisValue(shipInput.Yaw);
            float lift = AxisValue(shipInput.Lift);
            float3 pos = transform.ValueRO.Position;
            quaternion rot = transform.ValueRO.Rotation;

            // Read persisted speed
            float forwardSpeed = 0f;
            // Ships without ShipSpeed start every frame at zero speed, because the write-back
            // below has the same check.
            if (SystemAPI.HasComponent<ShipSpeed>(entity))
                forwardSpeed = SystemAPI.GetComponent<ShipSpeed>(entity).Value;

            // Throttle applies acceleration; no throttle → exponential decay
            float targetSpeed = 0f;
            // Full forward throttle targets 15 units per second and full reverse targets only 10;
            // for example, a throttle of -0.5 gives a target of -5.
            if (throttle > 0f) targetSpeed = throttle * 15f;
            else if (throttle < 0f) targetSpeed = throttle * 10f;

            if (math.abs(targetSpeed) > 0.1f)
            {
                // Lerping by dt closes that fraction of the gap each frame; at dt 0.02, going from
                // 0 toward 15 gives 0.3.
                forwardSpeed = math.lerp(forwardSpeed, targetSpeed, dt * 1f);
            }
            else
            {
                // When the target's magnitude is under 0.1, speed shrinks by 5% per frame and
                // snaps to zero below 0.01.
                forwardSpeed *= 0.95f;
                if (math.abs(forwardSpeed) < 0.01f) forwardSpeed = 0f;
            }

            // Yaw: rotate around the world up axis
            quaternion newRot = math.normalize(math.mul(quaternion.RotateY(0.3f * yaw * dt), rot));

            // Move along the ship's forward axis, plus vertical lift
            float3 forward = math.forward(newRot);
            float3 newPos = pos;
            newPos += forward * forwardSpeed * dt;
            newPos += math.up() * lift * 2f * dt;

            transform.ValueRW.Position = newPos;
            transform.ValueRW.Rotation = newRot;
            if (SystemAPI.HasComponent<ShipSpeed>(entity))
                SystemAPI.SetComponent(entity, new ShipSpeed { Value = forwardSpeed });

            // Carry riders: apply ship world-delta in ship-local space so player moves with ship.
            quaternion invOldRot = math.inverse(rot);
            foreach (var (isInShip, localTransform)
                in SystemAPI.Query<RefRO<IsInShip>, RefRW<LocalTransform>>())
            {
                if (isInShip.ValueRO.ShipEntity != entity) continue;
                float3 worldPos = localTransform.ValueRO.Position;
                // The rider's offset is taken in the ship's old local frame and re-placed using
                // the new pose, so riders both translate and swing with yaw.
                float3 shipLocalPos = math.mul(invOldRot, worldPos - pos);
                float3 carriedWorldPos = newPos + math.mul(newRot, shipLocalPos);
                localTransform.ValueRW.Position = carriedWorldPos;
            }
        }
    }

    private static float AxisValue(float value)
    {
        // NaN or infinite input becomes 0; any other value is clamped to the range -1 to 1.
        return math.isfinite(value) ? math.clamp(value, -1f, 1f) : 0f;
    }
}
