/*
 * Writes the player's unlocked items to the unlocked item list output and fires done.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class GetUnlockedItems : Node
	{
        private Node.Receiver[] m_Output_done;
        private Variable[] m_Variables_out_unlocked_item_list;

		public GetUnlockedItems() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
		    //set the output variables
            object[] unlocked_items = Player.UnlockedItems;
			
            // The array returned by Player.UnlockedItems is stored as it is, with no copy made in
            // this node.
            m_Variables_out_unlocked_item_list[0].SetValue( graph_context, unlocked_items );
            FireOutput(graph_context, m_Output_done);
        }
	}
}
