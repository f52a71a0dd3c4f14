/*
 * Looks up a child of the parent object by name and fires found or not found.
 */
using UnityEngine;
using System;

namespace Pelvivio.GraphScript.Nodes
{
	class FindChildObject : Node
	{
        private Node.Receiver[] m_Output_found;
        private Node.Receiver[] m_Output_not_found;
        private Variable[] m_Variables_in_parent_object;
        private Variable[] m_Variables_in_name;
        private Variable[] m_Variables_out_found_object;

		private enum Fields
		{
			Name
		}

		public FindChildObject() : base()
		{
		}
        internal void Input_find(GraphInstance.Context graph_context)
        {
            GameObject parent = (GameObject)m_Variables_in_parent_object[0].GetValue( graph_context );
            // The name comes from a linked name variable when there is one, otherwise from the
            // Name value stored on the node.
            String targetName = (String)(m_Variables_in_name.Length>0 ? m_Variables_in_name[0].GetValue( graph_context ) : graph_context.GetNodeDataValues( this )[(int)Fields.Name]);

            // The lookup searches the parent's own children by name; deeper objects need a
            // slash-separated path.
            Transform child = parent.transform.FindChild(targetName);
            if( child == null )
            {
                FireOutput(graph_context, m_Output_not_found);
            }
            else
            {
				// The found object is written only when an output variable is linked.
				if( m_Variables_out_found_object.Length > 0 )
					m_Variables_out_found_object[0].SetValue( graph_context, child.gameObject );
                FireOutput(graph_context, m_Output_found);
            }
        }
}
}
