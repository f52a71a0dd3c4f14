// Plain replacement for the tile map navigation package that the game uses, which cannot be had
// here: a tile of the map, with its type flags, the units standing on it and its map.
using System.Collections.Generic;
using UnityEngine;

public class TileNode : MonoBehaviour
{
    [System.Flags]
    public enum TileType
    {
        None = 0,
        Ground = 1,
        Wall = 2,
        Water = 4,
        Cover = 8,
    }

    public TileType tileTypeMask = TileType.Ground;
    public List<NaviUnit> units = new List<NaviUnit>();
    public MapNav mapnav;
    public bool UseOverrideRotation;
    public float OverrideRotation;
}
