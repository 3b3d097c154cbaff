/*
 * Holds a mesh filter and a ship ID string on a GameObject.
 */
using UnityEngine;

public class ShipVisualData : MonoBehaviour
{
    public MeshFilter meshFilter;
    public string shipID;
}
