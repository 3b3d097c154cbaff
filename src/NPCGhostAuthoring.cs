/*
 * Bakes the GameObject into a dynamic entity and stores its transform's position and rotation, as
 * they are at bake time, in NPCData as the spawn pose.
 */
using Unity.Entities;
using UnityEngine;

public class NPCGhostAuthoring : MonoBehaviour
{
    public class Baker : Baker<NPCGhostAuthoring>
    {
        public override void Bake(NPCGhostAuthoring authoring)
        {
            var entity = GetEntity(TransformUsageFlags.Dynamic);

            AddComponent(entity, new NPCData
            {
                SpawnPosition =
                    authoring.transform.position,

                SpawnRotation =
                    authoring.transform.rotation
            });
        }
    }
}
