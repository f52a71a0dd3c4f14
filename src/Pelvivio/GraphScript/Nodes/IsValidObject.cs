/*
 * Branches on whether the input variable holds a non-null value, firing yes when it does and no
 * when it is null.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class IsValidObject : Node
    {
        Node.Receiver[] m_Output_yes;
        Node.Receiver[] m_Output_no;
        Variable[] m_Variables_in_object;

        internal void Input_check(GraphInstance.Context graph_context)
        {
            object obj = m_Variables_in_object[0].GetValue ( graph_context );
            bool valid = obj != null;
            FireOutput (graph_context, valid ? m_Output_yes : m_Output_no);
        }
    }
}
