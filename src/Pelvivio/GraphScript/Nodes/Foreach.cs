/*
 * Iterates over a linked array, firing the iteration output once per element with the current
 * output set to that element, then fires done.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class Foreach : Node
	{
        private Node.Receiver[] m_Output_done;
        private Node.Receiver[] m_Output_iteration; 
        private Variable[] m_Variables_in_list;
		private Variable[] m_Variables_out_current; 

		public Foreach() : base()
		{
		}
        internal void Input_iterate(GraphInstance.Context graph_context)
        {
			object array                = m_Variables_in_list[0].GetValue( graph_context );
			if( array != null )
			{
				object[] ar = (object[])array;
				// The current variable is overwritten for each element. A null list or an empty
				// array fires only done.
				foreach(object ob in ar )
				{
					m_Variables_out_current[0].SetValue( graph_context, ob );
					FireOutput(graph_context, m_Output_iteration);
				}
			}
			FireOutput(graph_context, m_Output_done);
		}
	}
}
