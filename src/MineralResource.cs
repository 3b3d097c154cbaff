using Unity.Entities;
using Unity.NetCode;

[GhostComponent]
public struct MineralResource : IComponentData
{
    // Cheia unică care definește tipul acestei resurse de pe planetă
    [GhostField] public int ResourceId; 
    
    // Cantitatea de minerale disponibilă și capacitatea maximă
    [GhostField] public long AvailableMinerals;
    [GhostField] public long MaxMinerals;
    
    // Stocat ca byte pentru a putea fi GhostField, iar UI-ul citește ca enum
    [GhostField] public byte MineralTypeByte; 
    
    [GhostField] public int CrystalCount;

    // Helper pentru a obține MineralType ca enum
    public MineralType MineralType
    {
        // The cast does not validate, so a byte above 7 gives a MineralType with no named member.
        get => (MineralType)MineralTypeByte;
        set => MineralTypeByte = (byte)value;
    }
}

// Componentă pentru datele meshului real al planetei (triunghiuri vizibile)
public class SurfaceMeshData : IComponentData
{
    public UnityEngine.Mesh Mesh;
}
