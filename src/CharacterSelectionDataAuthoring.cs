/*
 * Turns the three inspector strings into a CharacterSelectionData component on this GameObject's
 * dynamic entity. Each string becomes a fixed-size string so it can be stored in an unmanaged ECS
 * component.
 */
using Unity.Entities;
using Unity.Collections;
using Unity.NetCode;
using UnityEngine;

public class CharacterSelectionDataAuthoring : MonoBehaviour
{
    public string characterName = "";
    public string visualName = "";
    public string accountId = "";

    class Baker : Baker<CharacterSelectionDataAuthoring>
    {
        public override void Bake(CharacterSelectionDataAuthoring authoring)
        {
            Entity entity = GetEntity(TransformUsageFlags.Dynamic);
            AddComponent(entity, new CharacterSelectionData
            {
                CharacterName = new FixedString64Bytes(authoring.characterName),
                VisualName = new FixedString64Bytes(authoring.visualName),
                AccountId = new FixedString64Bytes(authoring.accountId)
            });
        }
    }
}
