/*
 * Writes a copy of the input list with every element equal to the input item left out, then fires
 * removed.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;
    using System.Collections;

    class Remove : Node
    {
        Node.Receiver[] m_Output_removed;
        Variable[] m_Variables_in_list;
        Variable[] m_Variables_out_list;
        Variable[] m_Variables_in_item;

        internal void Input_remove(GraphInstance.Context graph_context)
        {
            object[] list = (object[])m_Variables_in_list[0].GetValue(graph_context);
            object item = m_Variables_in_item[0].GetValue(graph_context);

            var new_list = new System.Collections.ArrayList();
            // Matching uses Equals and the loop covers every entry, so [a, b, a] without a gives
            // [b]; the input array itself is not altered.
            foreach (var list_item in list)
            {
                if (!list_item.Equals ( item ))
                {
                    new_list.Add (list_item);
                }
            }

            m_Variables_out_list[0].SetValue(graph_context, new_list.ToArray ());
            FireOutput(graph_context, m_Output_removed);
        }
    }
}
