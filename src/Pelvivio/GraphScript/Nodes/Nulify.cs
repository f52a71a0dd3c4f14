/*
 * Sets every connected object variable to null, then fires done.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class Nulify : Node
    {
        Node.Receiver[] m_Output_done;
        Variable[] m_Variables_in_object;

        internal void Input_nulify(GraphInstance.Context graph_context)
        {
            // With no variables connected the loop is skipped and done still fires.
            foreach (var in_var in m_Variables_in_object)
            {
                in_var.SetValue(graph_context, null);
            }
            FireOutput (graph_context, m_Output_done);
        }
    }
}
