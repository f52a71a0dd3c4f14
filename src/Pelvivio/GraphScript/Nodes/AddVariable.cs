/*
 * Adds two input values and writes the sum to the output variable. The arithmetic is chosen from
 * the runtime types of both inputs and from the output's current value. Ints and floats are
 * summed, strings are concatenated and Vector3 values are added. Mismatched types are logged as an
 * error, and the added output fires in every case.
 */
using UnityEngine;
using System;

namespace Pelvivio.GraphScript.Nodes
{
	class AddVariable : Node
	{
        private Node.Receiver[] m_Output_added;
		private Variable[] m_Variables_in_1;
        private Variable[] m_Variables_in_2;
        private Variable[] m_Variables_out;

		public AddVariable() : base()
		{
		}
        internal void Input_add(GraphInstance.Context graph_context)
        {
			object in1                  = m_Variables_in_1[0].GetValue(graph_context);
			object in2                  = m_Variables_in_2[0].GetValue(graph_context);
			object out1                 = m_Variables_out[0].GetValue( graph_context );		
			bool float_or_int_in1       = in1 is float || in1 is int;
			bool float_or_int_in2       = in2 is float || in2 is int;
			bool float_or_int_out       = out1 is float || out1 is int || out1 == null;
			
			if( float_or_int_in1 && float_or_int_in2 && float_or_int_out )
			{
				// The result stays an int only when both inputs are int and the output is int or
				// unset: 2 + 3 gives int 5.
				if( in1 is int && in2 is int ) // if in and out are int just return int
				{
					if( (out1 is int) || (out1 == null) )
					{
						int out_int = (int)in1 + (int)in2;
						m_Variables_out[0].SetValue(graph_context,out_int);
						FireOutput(graph_context, m_Output_added);
						return;
					}
				}
				
				// Otherwise the sum is computed as a float and truncated back to int if the output
				// already holds an int: 2 + 1.5 into an int output gives 3.
				float out2      = Convert.ToSingle( in1 ) + Convert.ToSingle( in2 );
				m_Variables_out[0].SetValue(graph_context,( out1 is int) ? (object)(int)out2 : out2 );
			}
			else if( in1.GetType() == in2.GetType()
			      && (out1 == null || out1.GetType() == in1.GetType()) )
			{
				// Operands of the same type other than string or Vector3 write nothing, but the
				// output still fires.
				if( in1 is string )
				{
					string out2         = (string)in1 + (string)in2;
					m_Variables_out[0].SetValue(graph_context,out2);
				}
				else if( in1 is Vector3 )
				{
					Vector3 out2        = (Vector3)in1 + (Vector3)in2;
					m_Variables_out[0].SetValue(graph_context,out2);
				}
			}
			else 
			{
				Debug.LogError( string.Format("AddVariable node has mismatching operands in {0} ({1} = {2} + {3}).",
				                              graph_context,out1!=null ? out1.GetType().ToString() : "null",in1.GetType(),in2.GetType()));
			}
			FireOutput(graph_context, m_Output_added);
		}
}
}
