/*
 * Holds a character's saved state as plain unmanaged, fixed-size data: its identity strings,
 * position and rotation, nine resource counters and a list of owned ship ids. CreateDefault builds
 * the starting values for a character that has just been created.
 */
using Unity.Collections;
using Unity.Mathematics;

public struct PlayerDataSnapshot
{
    public FixedString64Bytes AccountId;
    public FixedString64Bytes CharacterName;
    public FixedString64Bytes VisualName;
    public float3 Position;
    public quaternion Rotation;
    
    // Resources
    public int Credits;
    public int Iron;
    public int Copper;
    public int Gold;
    public int Crystal;
    public int Diamond;
    public int Emerald;
    public int Uranium;
    public int Titanium;

    // Owned ships (Hulls)
    public FixedList512Bytes<FixedString64Bytes> OwnedShipIds;

    /// <summary>
    /// Creates default data for new characters
    /// </summary>
    public static PlayerDataSnapshot CreateDefault(FixedString64Bytes accountId, FixedString64Bytes characterName, FixedString64Bytes visualName)
    {
        // A new character starts at the origin with identity rotation, 10000 credits and ore
        // amounts that fall from Iron 50 to Titanium 1. It owns no ships. Each FixedString64Bytes
        // takes 64 bytes, so the 512-byte list holds at most 7 ids.
        return new PlayerDataSnapshot
        {
            AccountId = accountId,
            CharacterName = characterName,
            VisualName = visualName,
            Position = new float3(0, 0, 0),
            Rotation = quaternion.identity,
            Credits = 10000,
            Iron = 50,
            Copper = 30,
            Gold = 20,
            Crystal = 15,
            Diamond = 10,
            Emerald = 5,
            Uranium = 2,
            Titanium = 1,
            OwnedShipIds = new FixedList512Bytes<FixedString64Bytes>()
        };
    }
}
