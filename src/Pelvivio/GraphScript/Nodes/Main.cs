/*
 * Entry node: its Tick fires the start receivers, and it has no inputs or data of its own.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class Main : Node
    {
        Receiver[] m_Output_start;

        internal override void Tick (GraphInstance.Context graph_context)
        {
            FireOutput (graph_context, m_Output_start);
        }
    }
}
