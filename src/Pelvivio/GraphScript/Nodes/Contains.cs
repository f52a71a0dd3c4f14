/*
 * Checks whether the linked list holds the given item and fires yes or no.
 */
using UnityEngine;
using System;

namespace Pelvivio.GraphScript.Nodes
{
	class Contains : Node
	{
        private Node.Receiver[] m_Output_yes;
        private Node.Receiver[] m_Output_no;
        private Variable[] m_Variables_in_list;
		private Variable[] m_Variables_in_item; 

		public Contains() : base()
		{
		}
        internal void Input_check(GraphInstance.Context graph_context)
        {
			object[] list = (object[])m_Variables_in_list[0].GetValue( graph_context );
			object item = m_Variables_in_item[0].GetValue( graph_context );
			bool contains  = false;
			// Each element's Equals is called with the item, and the loop stops at the first
			// match. An empty list leaves contains false, so no fires.
			foreach( object current_item in list )
			{
				contains = current_item.Equals(item);
				if( contains )
					break;
			}
            FireOutput(graph_context, contains ? 
			           m_Output_yes : m_Output_no);
        }
}
}
