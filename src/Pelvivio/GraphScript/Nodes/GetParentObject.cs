/*
 * Finds the parent of an object and fires found or not found. With no object linked, it reports
 * the graph's owner instead.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class GetParentObject : Node
	{
        private Node.Receiver[] m_Output_found;
        private Node.Receiver[] m_Output_not_found;
        private Variable[] m_Variables_in_object;
        private Variable[] m_Variables_out_parent;

		public GetParentObject() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
			// With no object linked, the owner GameObject is written as the parent and found
			// always fires.
			if( m_Variables_in_object.Length == 0 )
			{
				GameObject source   = graph_context.OwnerGameObject;
				if( m_Variables_out_parent.Length > 0 ) 
					m_Variables_out_parent[0].SetValue( graph_context, source);
				FireOutput(graph_context, m_Output_found);
			}
			else
			{
				GameObject child    = (GameObject)m_Variables_in_object[0].GetValue( graph_context );
				
				Transform parent_transform = child.transform.parent;
				// A root object has no parent transform, so not found fires and the output keeps
				// its previous value.
				if( parent_transform == null )
				{
					FireOutput(graph_context, m_Output_not_found);
				}
				else
				{
					if( m_Variables_out_parent.Length > 0 )
						m_Variables_out_parent[0].SetValue( graph_context, parent_transform.gameObject );
					FireOutput(graph_context, m_Output_found);
				}
			}
		}
}
}
