namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    /// <summary>
    /// A named entry of a graph, opened by Processor.FireStart. Like Main, it fires start when
    /// ticked.
    /// </summary>
    class Start : Node
    {
        Receiver[] m_Output_start;

        internal override void Tick (GraphInstance.Context graph_context)
        {
            FireOutput (graph_context, m_Output_start);
        }
    }
}
