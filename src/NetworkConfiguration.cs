/*
 * Declares the messages that client and server exchange: NetCode RPC structs for login, account
 * deletion, chat, mining, mineral purchases, planting, ship boarding, admin commands and joining
 * the game, plus the byte enums they carry. Each struct is a value payload of fixed-size strings
 * and plain numbers, so every message has a fixed size when it is serialized.
 */
using System;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Collections;

#region Messages

/// <summary>
/// This enum is backed by byte and numbered from 1, so a zero value in AdminCommandRpc.Command
/// matches no named command.
/// </summary>
public enum AdminCommandType : byte
{
    TeleportToPlayer = 1,
    BringPlayer = 2,
    BringAll = 3
}

/// <summary>
/// Saplings is the only item type and has the value zero, which is also the default of a new
/// ClaimItemRpc.
/// </summary>
public enum ItemType : byte
{
    Saplings = 0
}

public enum NPCQuestStatus : byte
{
    Available = 0,
    Active = 1,
    Completed = 2
}

/// <summary>
/// This struct carries no fields, so the message type alone is the request.
/// </summary>
public struct AdminAccessCheckRpc : IRpcCommand
{
}

public struct AdminCommandRpc : IRpcCommand
{
    public AdminCommandType Command;
    public FixedString64Bytes TargetName;
}

[GhostComponent]
public struct AuthRequestRpc : IRpcCommand
{
    public FixedString64Bytes Username;
    /// <summary>
    /// The password uses a 128-byte fixed string, which holds at most 125 UTF-8 bytes, while the
    /// username's 64-byte one holds 61.
    /// </summary>
    public FixedString128Bytes Password;
}

[GhostComponent]
public struct BuyMineralRequest : IRpcCommand
{
    public int NetworkId;
    public MineralType MineralType;
    public int Amount;
    public int TotalPrice;
}

[GhostComponent]
public struct ChatMessageBroadcast : IRpcCommand
{
    public FixedString64Bytes SenderName;
    public FixedString64Bytes Message;
}

[GhostComponent]
public struct ChatMessageRequest : IRpcCommand
{
    public FixedString64Bytes Message;
}

public struct CheckMiningRangeRpc : IRpcCommand
{
}

public struct ClaimItemRpc : IRpcCommand
{
    public ItemType ItemType;
}

public struct ConfirmEnterShipRpc : IRpcCommand
{
    public FixedString64Bytes ShipID;
    public float3 Position;
    public bool Entered;
}

public struct DeleteAccountRequestRpc : IRpcCommand
{
    public FixedString128Bytes Password;
}

public struct DeleteAccountResponseRpc : IRpcCommand
{
    public bool Success;
    public FixedString128Bytes Message;
}

public struct ExitShipConfirmationRpc : IRpcCommand
{
    public Entity PlayerEntity;
    public float3 Position;
}

/// <summary>
/// The mineral counts appear as one int for each MineralType member, in the same order as that
/// enum.
/// </summary>
[GhostComponent]
public struct GoInGameRequest : IRpcCommand
{
    public FixedString64Bytes PlayerName;
    public FixedString64Bytes AccountId;
    public FixedString64Bytes VisualName;
    public int Credits;
    public int Iron;
    public int Copper;
    public int Gold;
    public int Crystal;
    public int Diamond;
    public int Emerald;
    public int Uranium;
    public int Titanium;
}

[Serializable]
public struct JoinGameError : IRpcCommand
{
    public FixedString64Bytes ErrorMessage;
}

public struct JoinSuccessRpc : IRpcCommand
{
}

[GhostComponent]
public struct MineralTransactionResponse : IRpcCommand
{
    public byte Success;
    public FixedString64Bytes Message;
    public int NewCredits;
    public int NewMineralAmount;
}

public struct MiningRangeResponseRpc : IRpcCommand
{
    public bool InRange;
    public int ResourceId;
    public MineralType MineralType;
}

public struct MiningRequestRpc : IRpcCommand
{
    public int ResourceId;
}

public struct MiningResultRpc : IRpcCommand
{
    public int MineralsMined;
    public MineralType MineralType;
    public bool Success;
}

/// <summary>
/// NameTakenError and NameTakenErrorRpc carry identical payloads but are separate RPC types, so
/// each one is registered and handled on its own.
/// </summary>
[Serializable]
public struct NameTakenError : IRpcCommand
{
    public FixedString64Bytes Message;
}

[Serializable]
public struct NameTakenErrorRpc : IRpcCommand
{
    public FixedString64Bytes Message;
}

public struct PlantTreeRequestRpc : IRpcCommand
{
}

public struct PlantTreeResultRpc : IRpcCommand
{
    public byte Result;
}

[Serializable]
public struct PlayerExistsRequest : IRpcCommand
{
    public FixedString64Bytes AccountId;
}

[Serializable]
public struct PlayerExistsResponse : IRpcCommand
{
    public bool Exists;
    public FixedString64Bytes AccountId;
    public FixedString64Bytes CharacterName;
    public FixedString64Bytes VisualName;
    /// <summary>
    /// This mirrors GoInGameRequest's name, credit and mineral fields and adds Position and
    /// Rotation.
    /// </summary>
    public float3 Position;
    public quaternion Rotation;
    public int Credits;
    public int Iron;
    public int Copper;
    public int Gold;
    public int Crystal;
    public int Diamond;
    public int Emerald;
    public int Uranium;
    public int Titanium;
}

/// <summary>
/// ShipEnterPositionRpc and ShipExitPositionRpc identify a ship by its string ShipID, up to 61
/// UTF-8 bytes, rather than by an Entity.
/// </summary>
public struct ShipEnterPositionRpc : IRpcCommand
{
    public FixedString64Bytes ShipID;
}

public struct ShipExitPositionRpc : IRpcCommand
{
    public FixedString64Bytes ShipID;
    public float3 ExitPosition;
}

#endregion
