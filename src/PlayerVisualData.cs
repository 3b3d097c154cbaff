using System;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
using Random = UnityEngine.Random;
using Unity.Mathematics;

[GhostComponentAttribute]
public struct PlayerVisualData : IComponentData
{
    /// <summary>
    /// Replicated so every client resolves the same visual. The name holds at most 61 bytes.
    /// </summary>
    [GhostField]
    // Имя префаба или ID, чтобы клиент знал, что показывать
    public FixedString64Bytes VisualName;
}
