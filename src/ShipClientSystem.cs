using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class ShipClientSystem : SystemBase
{
    private NativeArray<FixedString64Bytes> cachedShips;
    private int cachedCount;
    private bool hasData;

    protected override void OnCreate()
    {
        // Four slots, one for each Ship0..Ship3 response field. Freed in OnDestroy.
        cachedShips = new NativeArray<FixedString64Bytes>(4, Allocator.Persistent);
        cachedCount = 0;
        hasData = false;
    }

    protected override void OnDestroy()
    {
        cachedShips.Dispose();
    }

    protected override void OnUpdate()
    {
        var ecb = new EntityCommandBuffer(Allocator.TempJob);

        foreach (var (msgRef, _, ent) in
                 SystemAPI.Query<RefRO<ShipDataResponseRpc>, RefRO<ReceiveRpcCommandRequest>>()
                         .WithEntityAccess())
        {
            var msg = msgRef.ValueRO;

            // Cache for UI access
            cachedCount = msg.Count;
            // All four slots are overwritten regardless of Count. If several responses arrive in
            // one update, the last one wins.
            cachedShips[0] = msg.Ship0;
            cachedShips[1] = msg.Ship1;
            cachedShips[2] = msg.Ship2;
            cachedShips[3] = msg.Ship3;
            hasData = true;

            Debug.Log($"[ShipClient] ✅ Received {cachedCount} ships from server");
            Debug.Log($"   Ship0: '{msg.Ship0}'");
            Debug.Log($"   Ship1: '{msg.Ship1}'");
            Debug.Log($"   Ship2: '{msg.Ship2}'");
            Debug.Log($"   Ship3: '{msg.Ship3}'");

            // Destroyed through the buffer because the query loop can't make structural changes.
            // Otherwise the request is read again next update.
            ecb.DestroyEntity(ent);
        }

        ecb.Playback(EntityManager);
        ecb.Dispose();
    }

    // Call this to get ship data (only valid when not empty)
    public FixedString64Bytes[] GetShipData()
    {
        if (!hasData)
            return new FixedString64Bytes[0];

        // Sized by Count but copies at most four slots. Entries past index 3 stay default.
        var result = new FixedString64Bytes[cachedCount];
        for (int i = 0; i < cachedCount && i < 4; i++)
        {
            result[i] = cachedShips[i];
        }
        return result;
    }

    // Call this to check if we have data
    public bool HasData()
    {
        return hasData;
    }

    // Call this to get count
    public int GetShipCount()
    {
        return cachedCount;
    }

    // The cached ship IDs as strings
    public string[] GetShipIDs()
    {
        var data = GetShipData();
        var ids = new string[data.Length];
        for (int i = 0; i < data.Length; i++)
            ids[i] = data[i].ToString();
        return ids;
    }

    // Every owned ship can be recalled to the landing pad, the active one included
    public string[] GetRecallableShips()
    {
        return GetShipIDs();
    }

    public int GetRecallableShipCount()
    {
        return GetRecallableShips().Length;
    }

    // The owned ship that the local character has out in the world; empty if none
    public string GetActiveShipID()
    {
        int localId = ShipController.GetLocalNetworkId(EntityManager);
        if (localId == 0)
            return "";

        FixedString64Bytes charName = default;
        var playerQuery = EntityManager.CreateEntityQuery(
            ComponentType.ReadOnly<GhostOwner>(), ComponentType.ReadOnly<CharacterSelectionData>());
        using (var owners = playerQuery.ToComponentDataArray<GhostOwner>(Allocator.Temp))
        using (var selections = playerQuery.ToComponentDataArray<CharacterSelectionData>(Allocator.Temp))
        {
            for (int i = 0; i < owners.Length; i++)
                if (owners[i].NetworkId == localId)
                    charName = selections[i].CharacterName;
        }
        if (charName.IsEmpty)
            return "";

        var ownedIDs = GetShipIDs();
        var shipQuery = EntityManager.CreateEntityQuery(ComponentType.ReadOnly<ShipOwner>());
        using var ships = shipQuery.ToComponentDataArray<ShipOwner>(Allocator.Temp);
        foreach (var ship in ships)
        {
            string shipID = ship.ShipID.ToString();
            if (ship.OwnerCharName.Equals(charName) && System.Array.IndexOf(ownedIDs, shipID) >= 0)
                return shipID;
        }
        return "";
    }

    // Null when the ID is unknown or the database is missing
    public ShipDefinition GetShipDefinition(string shipID)
    {
        return ShipDatabase.Instance != null ? ShipDatabase.Instance.GetShipByID(shipID) : null;
    }

    // Call this when done consuming data
    public void ClearData()
    {
        // Slot contents remain, but GetShipData returns empty until a new response arrives.
        hasData = false;
        cachedCount = 0;
    }
}
