// Stand-in for the asset-store volumetric fog volume component that LocalFogController drives (only what the game calls).
using UnityEngine;

/// <summary>
/// Holds the fog density the game sets; with no renderer, nothing is drawn from it.
/// </summary>
public class VolumetricFogVolume : MonoBehaviour
{
    public float density;
}
