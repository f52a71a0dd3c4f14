/*
 * Drives Unity's GUI.enabled flag from the graph.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    /// <summary>
    /// Applies the enable flag to GUI.enabled, then fires done.
    /// </summary>
    class SetGUIEnabled : Node
    {
        Node.Receiver[] m_Output_done;
        Variable[] m_Variables_in_enable;

        enum Fields
        {
            Enable,
        }

        internal void Input_set(GraphInstance.Context graph_context)
        {
            // The flag comes from the connected variable when one exists, otherwise from the
            // Enable value in the node's data, and it must be a boxed bool for the cast.
            bool enable = (bool)(m_Variables_in_enable.Length > 0 ?
                                      m_Variables_in_enable[0].GetValue (graph_context) :
                                      graph_context.GetNodeDataValues(this)[ (int)Fields.Enable ]);
            GUI.enabled = enable;

            FireOutput(graph_context, m_Output_done);
        }
    }
}
