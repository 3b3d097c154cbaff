using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

/// <summary>
/// RPC сервер → клиент: синхронизация времени сервера
/// </summary>
public struct ServerTimeSync : IRpcCommand
{
    /// <summary>
    /// Kept as long, since tick counts quickly pass the int range.
    /// </summary>
    public long ServerTimeTicks;
}
