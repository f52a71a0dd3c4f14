/*
 * Appends an item to a list and writes the result to the output as a new object array, leaving the
 * input arrays unchanged. An array on either side is flattened one level, so its elements land
 * directly in the result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Pelvivio.GraphScript.Nodes
{
	class Add : Node
	{
        private Node.Receiver[] m_Output_added;
		private Variable[] m_Variables_in_list;
        private Variable[] m_Variables_out_list;
        private Variable[] m_Variables_in_item;

		public Add() : base()
		{
		}
        internal void Input_add(GraphInstance.Context graph_context)
        {
			object list                 = m_Variables_in_list[0].GetValue(graph_context);
			object item                 = m_Variables_in_item[0].GetValue(graph_context);
			// Both are arrays, so they are concatenated: [a,b] plus [c,d] gives [a,b,c,d].
			if( list is object[] && item is object[] )
			{
				int container_length = ((object[])list).Length + ((object[])item).Length;
				object[] container = new object[container_length];
				((object[])list).CopyTo( container, 0 );
				((object[])item).CopyTo( container, ((object[])list).Length );
				m_Variables_out_list[0].SetValue(graph_context,container);
			}
			else if( list is object[] )
			{
				// Only the list is an array, so the item is appended: [a,b] plus c gives [a,b,c].
				int container_length = ((object[])list).Length + 1;
				object[] container = new object[container_length];
				((object[])list).CopyTo( container, 0 );
				container[((object[])list).Length] = item;
				m_Variables_out_list[0].SetValue(graph_context,container);
			}
			else if( item is object[] )
			{
				// Only the item is an array, so the list value goes in front: x plus [c,d] gives
				// [x,c,d].
				int container_length = ((object[])item).Length + 1;
				object[] container = new object[container_length];
				((object[])item).CopyTo( container, 1 );
				container[0] = list;
				m_Variables_out_list[0].SetValue(graph_context,container);
			}
			else
			{
				// Neither is an array, and a null list counts as neither, so the result is a pair:
				// x plus y gives [x,y].
				object[] container = new object[2];
				container[0] = list;
				container[1] = item;
				m_Variables_out_list[0].SetValue(graph_context,container);
			}
			FireOutput(graph_context, m_Output_added);
		}
}
}
