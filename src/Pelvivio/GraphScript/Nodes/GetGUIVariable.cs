/*
 * Reads the value bound to a GUI text key through PelvivioGUIText and fires found or not found.
 */
using UnityEngine;
using System;
using Pelvivio.PelvivioGUIInternal;

namespace Pelvivio.GraphScript.Nodes
{
	class GetGUIVariable : Node
	{
        private Node.Receiver[] m_Output_found;
		private Node.Receiver[] m_Output_not_found;
        private Variable[] m_Variables_in_variable_name;
        private Variable[] m_Variables_out_variable;

		private enum Fields
		{
			VariableName
		}
		
		public GetGUIVariable() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
            // The key comes from a linked variable if present, otherwise from the stored
            // VariableName field.
            string variableName = (String)(m_Variables_in_variable_name.Length>0 ? 
			                               m_Variables_in_variable_name[0].GetValue( graph_context ) : graph_context.GetNodeDataValues( this )[(int)Fields.VariableName]);

            object value = PelvivioGUIText.GetValueFromKeyDataBinding( variableName );
			// The output is written even when the lookup returns null; only the null check picks
			// the branch.
			m_Variables_out_variable[0].SetValue( graph_context, value );
            FireOutput(graph_context, value != null ? m_Output_found : m_Output_not_found);
        }
	}
}
