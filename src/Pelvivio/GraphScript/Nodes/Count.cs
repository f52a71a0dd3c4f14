/*
 * Writes the length of the linked list to the count output and fires counted.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class Count : Node
	{
        private Node.Receiver[] m_Output_counted;
        private Variable[] m_Variables_in_list;
        private Variable[] m_Variables_out_count;

		public Count() : base()
		{
		}
        internal void Input_count(GraphInstance.Context graph_context)
        {
			object list = m_Variables_in_list[0].GetValue( graph_context );

			// A null or non-array value counts as 0 instead of failing.
			int count = ( list is object[] ) ? ((object[])list).Length : 0;
			m_Variables_out_count[0].SetValue( graph_context, count );
			FireOutput(graph_context, m_Output_counted);
		}
}
}
