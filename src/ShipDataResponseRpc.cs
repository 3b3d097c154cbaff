using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

//Ответ от сервера к клиенту о всех кораблях игрока
[GhostComponent]
public struct ShipDataResponseRpc : IRpcCommand
{
    /// <summary>
    /// Four fixed slots, so at most four ships fit. Count tells how many slots to read.
    /// </summary>
    public FixedString64Bytes Ship0;
    public FixedString64Bytes Ship1;
    public FixedString64Bytes Ship2;
    public FixedString64Bytes Ship3;
    public int Count;
}
