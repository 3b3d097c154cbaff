/*
 * Defines the static ship catalog. ShipDefinition holds per-ship data, and ShipDatabase is a
 * ScriptableObject asset whose list is searched by ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShipDefinition
{
    public string shipID;
    public string shipName;
    public ShipClass shipClass;
    public Sprite shipIcon;

    public int buyPrice;
    public int sellPrice;

    // Stats
    public float maxHealth;
    public float maxShield;
    public float maxSpeed;
    public float cargoCapacity;

    // Prefab
    public GameObject shipPrefab;
}

[CreateAssetMenu(fileName = "ShipDatabase", menuName = "Game/ShipDatabase")]
public class ShipDatabase : ScriptableObject
{
    private static ShipDatabase instance;
    public static ShipDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                // Loaded on first access from an asset named ShipDatabase under Resources. If the
                // asset is absent, the error is logged and null is returned, and loading is tried
                // again on the next access.
                instance = Resources.Load<ShipDatabase>("ShipDatabase");
                if (instance == null)
                {
                    Debug.LogError("ShipDatabase not found in Resources!");
                }
            }
            return instance;
        }
    }

    public List<ShipDefinition> ships = new List<ShipDefinition>();

    public List<ShipDefinition> GetAvailableShips()
    {
        return ships;
    }

    public ShipDefinition GetShipByID(string shipID)
    {
        // Returns the first definition with a matching ID, or null when none match.
        return ships.Find(s => s.shipID == shipID);
    }
}
