using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	/// <summary>
	/// Logs the stored ErrorText as an error, then fires its output.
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
            Debug.LogError(graph_context.GetNodeDataValues(this)[(int)Fields.ErrorText]);
            FireOutput(graph_context, m_Output_out);
        }
}
}
