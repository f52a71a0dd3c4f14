/*
 * Looks up an item in Configure.Items by the id in the item name variable and writes its
 * description and title keys to the linked outputs.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class GetItemInfo : Node
	{
        private Node.Receiver[] m_Output_got;
        private Node.Receiver[] m_Output_not_found;
        private Variable[] m_Variables_in_item_name;
        private Variable[] m_Variables_out_description;
        private Variable[] m_Variables_out_title;

		public GetItemInfo() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
			string itemId = m_Variables_in_item_name[0].GetValue( graph_context ) as string;

            Item item = null;
            // An unknown id fires not found and writes neither output.
            if (!Configure.Items.TryGetValue(itemId, out item))
            {
                FireOutput(graph_context, m_Output_not_found);
                return;
            }

            if (m_Variables_out_description != null && m_Variables_out_description.Length > 0)
            {
                // Keys are the item Id plus a suffix: Id abc gives abc_description and abc_title.
                // An output that is not linked is skipped.
                m_Variables_out_description[0].SetValue(graph_context, item.Id + "_description");
            }
            if (m_Variables_out_title != null && m_Variables_out_title.Length > 0)
            {
                m_Variables_out_title[0].SetValue( graph_context, item.Id + "_title" );
            }
            FireOutput(graph_context, m_Output_got);
        }
	}
}
