/*
 * Buffer element holding one tree prefab entity, so a buffer forms a list of tree prefabs.
 */
using Unity.Entities;

public struct TreePrefabElement : IBufferElementData
{
    public Entity Prefab;
}
