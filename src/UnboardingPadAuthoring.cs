using Unity.Entities;
using UnityEngine;

/// <summary>
/// Pune acest script pe plosca de debarcare (UnboardingPad prefab).
/// Adaugă automat componenta UnboardingPad pe entitate la baking.
/// </summary>
public class UnboardingPadAuthoring : MonoBehaviour
{
    private class Baker : Baker<UnboardingPadAuthoring>
    {
        public override void Bake(UnboardingPadAuthoring authoring)
        {
            // Dynamic keeps a runtime transform, so the pad's world position stays readable.
            var entity = GetEntity(TransformUsageFlags.Dynamic);
            AddComponent<UnboardingPad>(entity);
        }
    }
}
