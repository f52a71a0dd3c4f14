using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	/// <summary>
	/// Fires its output without logging the stored ErrorText.
	/// </summary>
	class Error : Node
	{
        private Node.Receiver[] m_Output_out;

		private enum Fields
		{
			ErrorText
		}

		public Error() : base()
		{
		}
        internal void Input_in(GraphInstance.Context graph_context)
        {
            FireOutput(graph_context, m_Output_out);
        }
}
}
