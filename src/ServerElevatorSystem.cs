using Unity.Entities;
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
    private void SetCollisionWithPlayer(RefRW<PhysicsCollider> collider, bool enable)
    {
        PhysicsCollider physicsCollider = collider.ValueRO;
        // A collider without a blob has no filter to edit.
        if (!physicsCollider.IsValid)
            return;

        var playerLayer = LayerMask.NameToLayer("Player");
        var playerMask = (uint)(1 << playerLayer);

        // Only the player-layer bit of CollidesWith changes; every other filter field and bit is
        // written back as it was.
        var filter = collider.ValueRO.Value.Value.GetCollisionFilter();

        if (enable)
            filter.CollidesWith |= playerMask;
        else
            filter.CollidesWith &= ~playerMask;

        collider.ValueRO.Value.Value.SetCollisionFilter(filter);
    }
}
