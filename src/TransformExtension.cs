/*
 * Adds Transform.Search, a depth-first search that returns the first transform with the given
 * name, checking the target itself before its children, else null.
 */
using UnityEngine;

public static class TransformExtension
{
    public static Transform Search( this Transform target, string name )
    {
        if( target.name == name ) return target;
     
        for( int i=0;i<target.childCount;++i )
        {
            var ret = Search( target.GetChild(i), name );
            if( ret != null )
                return ret;
        }
 
        return null;
    }
}
