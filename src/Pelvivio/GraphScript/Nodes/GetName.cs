/*
 * Writes the name of the Unity object in the object variable to the name output and fires got.
 */
using UnityEngine;
using System;

namespace Pelvivio.GraphScript.Nodes
{
	class GetName : Node
	{
        private Node.Receiver[] m_Output_got;
        private Variable[] m_Variables_in_object;
        private Variable[] m_Variables_out_name;

		public GetName() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
            // The value is cast with as, so a value that is not a Unity object becomes null here.
            UnityEngine.Object obj = m_Variables_in_object[0].GetValue( graph_context ) as UnityEngine.Object;
			m_Variables_out_name[0].SetValue( graph_context, obj.name );
            FireOutput(graph_context, m_Output_got);
        }
	}
}
