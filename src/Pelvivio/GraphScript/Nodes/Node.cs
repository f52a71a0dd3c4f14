/*
 * Base class for graph nodes. Outputs are arrays of Receiver delegates, and FireOutput calls each
 * one in array order with the same context.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    abstract class Node
    {
        internal delegate void Receiver(GraphInstance.Context graph_context);

        internal int Id;

        internal virtual void Tick(GraphInstance.Context graph_context) { }
        internal virtual void OnDestroy(GraphInstance.Context graph_context) { }

        internal void FireOutput(GraphInstance.Context graph_context, Receiver[] output)
        {
            // Calls are synchronous, so each receiver's downstream chain runs to completion before
            // the next receiver is called; an empty array fires nothing.
            foreach (var item in output)
            {
                item ( graph_context );
            }
        }
    }
}
