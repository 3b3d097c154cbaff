/*
 * RPC that identifies the seller by network ID and gives the mineral type, amount and total price.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;


[GhostComponent]
public struct SellMineralRequest : IRpcCommand
{
    public int NetworkId;
    public MineralType MineralType;
    public int Amount;
    public int TotalPrice;
}
