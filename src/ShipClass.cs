/*
 * Five ship categories, Fighter to Cruiser, with default int values 0 to 4.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using UnityEngine;
using Unity.Collections;

public enum ShipClass
{
    Fighter, Freighter, Explorer, Miner, Cruiser
}
