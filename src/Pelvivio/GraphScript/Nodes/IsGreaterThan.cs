/*
 * Fires yes when the first value is greater than the second after both are converted to float, and
 * no otherwise.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class IsGreaterThan : Node
	{
        private Node.Receiver[] m_Output_yes;
        private Node.Receiver[] m_Output_no;
        private Variable[] m_Variables_in_1;
		private Variable[] m_Variables_in_2; 

		public IsGreaterThan() : base()
		{
		}
        internal void Input_check(GraphInstance.Context graph_context)
        {
			object value1  = m_Variables_in_1[0].GetValue( graph_context );
		    object value2  = m_Variables_in_2[0].GetValue( graph_context );
			
			float float1 = 0.0f;
			float float2 = 0.0f;
			bool greater_than = false;
			
			// If either value fails OperatorHelpers.ObjectToFloat, greater_than stays false and no
			// fires. Equal converted values also give no.
			if( OperatorHelpers.ObjectToFloat( value1, out float1) && OperatorHelpers.ObjectToFloat( value2, out float2) )
			{
				greater_than = float1 > float2;
			}
			
			FireOutput(graph_context, greater_than ? m_Output_yes : m_Output_no);
        }
}
}
