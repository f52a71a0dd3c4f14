/*
 * Fires the cleared output and does nothing else; it reads no variables and changes no state.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class ClearObjectives : Node
	{
        private Node.Receiver[] m_Output_cleared;

		public ClearObjectives() : base()
		{
		}
        internal void Input_clear(GraphInstance.Context graph_context)
        {
            FireOutput(graph_context, m_Output_cleared);
        }
	}
}
