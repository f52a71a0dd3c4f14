/*
 * Calls Brawl.Resign, then fires the resigned output; it reads and writes no variables.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class BrawlResign : Node
	{
        private Node.Receiver[] m_Output_resigned;

		public BrawlResign() : base()
		{
		}
        internal void Input_resign(GraphInstance.Context graph_context)
        {
			Brawl.Resign();
            FireOutput(graph_context, m_Output_resigned);
        }
}
}
