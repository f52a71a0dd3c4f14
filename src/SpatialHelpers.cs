/*
 * Finds the component in a list whose transform lies nearest a given transform, or null for an
 * empty list.
 */
using UnityEngine;
using System.Collections.Generic;


public class SpatialHelpers
{
    private SpatialHelpers()
    {
        // Private constructor
    }

    public static T FindClosest<T>( List<T> list, Transform to ) where T : Component
    {
        T closest = null;
        float closest_distance = float.MaxValue;
        int len = list.Count;
        for( int i=0; i < len; i++ )
        {
            T e = list[i];
            float dx = e.transform.position.x - to.position.x;
            float dy = e.transform.position.y - to.position.y;
            float dz = e.transform.position.z - to.position.z;
            // Squared distance orders the same way as distance; offsets (3,4,0) give 25. The
            // strict < keeps the earliest of tied entries.
            float distance = dx*dx + dy*dy + dz*dz;
            if( distance < closest_distance )
            {
                closest_distance = distance;
                closest = e;
            }
        }
        
        return closest;
    }
}
