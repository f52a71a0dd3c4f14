/*
 * Accepts an input and does nothing with it, firing no output.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class Exit : Node
	{
		public Exit() : base()
		{
		}
		internal void Input_in(GraphInstance.Context graph_context)
		{
		}
	}
}
