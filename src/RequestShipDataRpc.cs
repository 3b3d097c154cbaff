using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

//Запрос от клиента к серверу о получении данных о кораблях игрока
[GhostComponent]
public struct RequestShipDataRpc : IRpcCommand
{
    /// <summary>
    /// PlayerEntity names the player whose ships are asked for.
    /// </summary>
    public Entity PlayerEntity;
}
