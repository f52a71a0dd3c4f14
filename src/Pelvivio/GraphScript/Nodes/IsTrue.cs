/*
 * Casts the first input variable to bool and fires yes on true, no on false.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class IsTrue : Node
    {
        Node.Receiver[] m_Output_yes;
        Node.Receiver[] m_Output_no;
        Variable[] m_Variables_in_1;

        internal void Input_check(GraphInstance.Context graph_context)
        {
            // The unboxing cast needs a boxed bool; null or any other type throws before either
            // output fires.
            bool val = (bool)m_Variables_in_1[0].GetValue (graph_context);
            FireOutput (graph_context, val ? m_Output_yes : m_Output_no);
        }
    }
}
