using UnityEngine;

public static class UnitHelpers
{
    // Turns the unit on the horizontal plane to face the node it moves to next.
    public static void UnitLookAt( Unit unit, TileNode next_node )
    {
        Vector3 to_next = next_node.transform.position - unit.transform.position;
        to_next.y = 0;
        unit.transform.rotation = Quaternion.LookRotation( to_next.normalized );
    }
}
