/*
 * Writes an empty object array to each linked output variable and fires created.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class CreateCollection : Node
	{
        private Node.Receiver[] m_Output_created;
		private Variable[] m_Variables_out_new_empty_collection; 

		public CreateCollection() : base()
		{
		}
        internal void Input_create(GraphInstance.Context graph_context)
        {
			foreach( Variable v in m_Variables_out_new_empty_collection )
			{
				// A new array is made for each variable, so no two variables share one instance.
				v.SetValue( graph_context, new object[0] );
			}
			FireOutput(graph_context, m_Output_created);
		}
}
}
