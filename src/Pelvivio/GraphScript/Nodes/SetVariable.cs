/*
 * Copies the first input variable's value into the first output variable, then fires done; only
 * index 0 of each array is used.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class SetVariable : Node
    {
        Node.Receiver[] m_Output_done;
        Variable[] m_Variables_in;
        Variable[] m_Variables_out;

        internal void Input_set(GraphInstance.Context graph_context)
        {
            // Everything is in the variables
            m_Variables_out[0].SetValue(graph_context, m_Variables_in[0].GetValue(graph_context));
            FireOutput(graph_context, m_Output_done);
        }
    }
}
