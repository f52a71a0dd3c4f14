// Plain replacement for the tile map navigation package's unit, which cannot be had here: a unit
// that stands on a tile of a map.
using UnityEngine;

public class NaviUnit : MonoBehaviour
{
    public MapNav mapnav;
    public TileNode node;

    // Takes the unit on the object, places it on the tile's position and into the tile's units.
    public static NaviUnit InitResourceUnit( GameObject unit_object, MapNav map, TileNode tile )
    {
        NaviUnit unit = unit_object.GetComponent<NaviUnit>();
        unit.mapnav = map;
        unit.node = tile;
        unit.transform.position = tile.transform.position;
        tile.units.Add( unit );
        return unit;
    }
}
