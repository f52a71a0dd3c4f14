/*
 * Calls Brawl.Win, then fires the won output; it reads and writes no variables.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class BrawlWin : Node
	{
        private Node.Receiver[] m_Output_won;

		public BrawlWin() : base()
		{
		}
        internal void Input_win(GraphInstance.Context graph_context)
        {
			Brawl.Win();
            FireOutput(graph_context, m_Output_won);
        }
}
}
