/*
 * Writes the player's available count for one inventory item to the count output and fires done.
 */
using UnityEngine;
using System;

namespace Pelvivio.GraphScript.Nodes
{
	class GetInventoryItemCount : Node
	{
        private Node.Receiver[] m_Output_done;
        private Variable[] m_Variables_out_item_count;
		private Variable[] m_Variables_in_item_id;

		/// <summary>
		/// The stored ItemId is used only when no item id variable is linked.
		/// </summary>
		private enum Fields
		{
			ItemId
		}

		public GetInventoryItemCount() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
            //get the item id
			string item_id = (String)( m_Variables_in_item_id.Length > 0 ? 
			                          m_Variables_in_item_id[0].GetValue( graph_context ) : graph_context.GetNodeDataValues( this )[(int)Fields.ItemId]);

            //get the available inventory item count
			int inventory_count = Player.InventoryAvailableItemCount( item_id );
			
			// The output is written every time, so it always holds the count Player returned.
			m_Variables_out_item_count[0].SetValue(graph_context, inventory_count);
			FireOutput(graph_context, m_Output_done);
		}
	}
}
