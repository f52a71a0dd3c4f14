/*
 * Records the id from slot 0 of its node data in ReturnNodesFired; nothing is fired onward.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class Return : Node
    {
        internal void Input_in(GraphInstance.Context graph_context)
        {
            int id = (int)graph_context.GetNodeDataValues(this)[ 0 ];
            graph_context.ReturnNodesFired.Add (id);
        }
    }
}
