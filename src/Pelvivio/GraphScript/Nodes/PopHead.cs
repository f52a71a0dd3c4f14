/*
 * Splits a list into its first item and the remainder, writes both to output variables and fires
 * popped, or fires empty when the list is null or has no items.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class PopHead : Node
    {
        Node.Receiver[] m_Output_popped;
        Node.Receiver[] m_Output_empty;
        Variable[] m_Variables_in_list;
        Variable[] m_Variables_out_list;
        Variable[] m_Variables_out_item;

        internal void Input_pop(GraphInstance.Context graph_context)
        {
            object[] list = (object[])m_Variables_in_list[0].GetValue(graph_context);
            bool has_item = list != null && list.Length > 0;
            if (has_item)
            {
                // Builds a new array and leaves the input one as it is; [a, b, c] gives item a and
                // list [b, c], and a one-item list gives an empty array.
                var dest_list = new object[list.Length - 1];
                for (int i = 1; i < list.Length; i++)
                {
                    dest_list[i-1] = list[i];
                }

                // Both outputs are written before popped fires, so downstream nodes read the new
                // values.
                m_Variables_out_item[0].SetValue(graph_context, list[0]);
                m_Variables_out_list[0].SetValue(graph_context, dest_list);

                FireOutput(graph_context, m_Output_popped);
            }
            else
            {
                FireOutput(graph_context, m_Output_empty);
            }
        }
    }
}
