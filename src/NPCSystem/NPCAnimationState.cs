/*
 * A replicated byte flag, IsMoving, on an NPC ghost.
 */
using Unity.Entities;
using Unity.NetCode;

namespace NPCSystem
{
    [GhostComponent]
    public struct NPCAnimationState : IComponentData
    {
        [GhostField] public byte IsMoving;
    }
}
