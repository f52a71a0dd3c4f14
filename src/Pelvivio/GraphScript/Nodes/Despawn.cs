/*
 * Destroys the Unity objects held in each linked variable, clears those variables, then fires
 * despawned.
 */
using UnityEngine;
using System;

namespace Pelvivio.GraphScript.Nodes
{
	class Despawn : Node
	{
        private Node.Receiver[] m_Output_despawned;
        private Variable[] m_Variables_in_objects;

		public Despawn() : base()
		{
		}
        internal void Input_despawn(GraphInstance.Context graph_context)
        {
            foreach( Variable v in m_Variables_in_objects )
            {
                object value = v.GetValue(graph_context);
			    if( value != null )
                {
                    // An array value has each of its elements destroyed, and a single Unity object
                    // is destroyed directly. Any other value is left alone.
                    if( value is object[] )
                    {
                        object[] array = (object[])value;
                        foreach( UnityEngine.Object o in array )
                            UnityEngine.Object.Destroy( o );
                    }
                    else if( value is UnityEngine.Object )
                        UnityEngine.Object.Destroy( (UnityEngine.Object)value );
                }
                // The variable is set to null whatever it held, so later nodes no longer reach the
                // destroyed objects through it.
                v.SetValue( graph_context, null );
            }
			FireOutput(graph_context, m_Output_despawned);
		}
}
}
