/*
 * Records the id stored at slot 0 of its node data in OutputNodesFired, and fires nothing onward.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class Output : Node
    {
        internal void Input_in(GraphInstance.Context graph_context)
        {
            int id = (int)graph_context.GetNodeDataValues(this)[0];
            graph_context.OutputNodesFired.Add ( id );
        }
    }
}
