// Plain replacement for the tile map navigation package's map, which cannot be had here: it only
// stands for the map that a tile belongs to.
using UnityEngine;

public class MapNav : MonoBehaviour
{
}
