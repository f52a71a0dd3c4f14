/*
 * Fires yes when the linked list is empty and no otherwise.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class IsEmpty : Node
	{
        private Node.Receiver[] m_Output_yes;
        private Node.Receiver[] m_Output_no;
		private Variable[] m_Variables_in_list; 

		public IsEmpty() : base()
		{
		}
        internal void Input_check(GraphInstance.Context graph_context)
        {
			object array  		= m_Variables_in_list[0].GetValue( graph_context );
			// A null or non-array value has length 0, so it counts as empty.
			int length = array is object[] ? ((object[])array).Length : 0;
			FireOutput(graph_context, length == 0 ? m_Output_yes : m_Output_no);
        }
}
}
