/*
 * Bakes the authoring GameObject into an entity with a dynamic transform and a default BoardingPad
 * component, so the pad exists as an entity.
 */
using UnityEngine;
using Unity.Entities;

public class BoardingPadAuthoring : MonoBehaviour
{
    class Baker : Baker<BoardingPadAuthoring>
    {
        public override void Bake(BoardingPadAuthoring authoring)
        {
            Entity entity = GetEntity(TransformUsageFlags.Dynamic);
            AddComponent<BoardingPad>(entity);
        }
    }
}
