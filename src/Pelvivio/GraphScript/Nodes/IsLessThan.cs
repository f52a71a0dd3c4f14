/*
 * Branches the graph on whether the first input is numerically below the second, firing the yes
 * receivers when it is and the no receivers otherwise.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class IsLessThan : Node
    {
        Node.Receiver[] m_Output_yes;
        Node.Receiver[] m_Output_no;
        Variable[] m_Variables_in_1;
        Variable[] m_Variables_in_2;

        internal void Input_check(GraphInstance.Context graph_context)
        {
            object obj1 = m_Variables_in_1[0].GetValue (graph_context);
            object obj2 = m_Variables_in_2[0].GetValue (graph_context);

            float val1 = 0;
            float val2 = 0;

            bool comparison = false;
            // Both inputs must convert, so a non-numeric value on either side leaves comparison
            // false and routes to no; 3 and 5.5f yield yes, while the string "3" and 5 yield no.
            if (OperatorHelpers.ObjectToFloat (obj1, out val1)
                && OperatorHelpers.ObjectToFloat (obj2, out val2)
             )
            {
                comparison = val1 < val2;
            }

            FireOutput (graph_context, comparison ? m_Output_yes : m_Output_no);
        }
    }
}
