/*
 * Compares two values with object.Equals and fires yes or no.
 */
using UnityEngine;
using System;

namespace Pelvivio.GraphScript.Nodes
{
	class IsEqual : Node
	{
        private Node.Receiver[] m_Output_yes;
        private Node.Receiver[] m_Output_no;
        private Variable[] m_Variables_in_1;
		private Variable[] m_Variables_in_2; 

		public IsEqual() : base()
		{
		}
        internal void Input_check(GraphInstance.Context graph_context)
        {
			object value1  = m_Variables_in_1[0].GetValue( graph_context );
			object value2  = m_Variables_in_2[0].GetValue( graph_context );

			// Two nulls compare equal. Boxed values of different types differ, so int 1 against
			// float 1.0 gives no.
			FireOutput(graph_context, object.Equals( value1, value2 ) ? m_Output_yes : m_Output_no);
        }
}
}
