/*
 * Reports the units standing on the linked tile nodes and fires found or not found.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class GetUnitsOnTileNode : Node
	{
        private Node.Receiver[] m_Output_found;
        private Node.Receiver[] m_Output_not_found;
		private Variable[] m_Variables_out_unit_list; 
		private Variable[] m_Variables_in_tile_node; 

		public GetUnitsOnTileNode() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
			bool unitsFound = false;
			// Tile nodes are checked in link order, and the loop stops at the first one with
			// units. With an empty first node and a second holding two units, the output ends up
			// holding those two units and later nodes are not read.
			for ( int i=0 ; i < m_Variables_in_tile_node.Length && !unitsFound ; i++ )
			{
				GameObject tileNodeObject = m_Variables_in_tile_node[i].GetValue(graph_context) as GameObject;
				TileNode tileNode = tileNodeObject.GetComponent<TileNode>();
				// Objects without a TileNode component are skipped.
				if( tileNode != null )
				{
					if (m_Variables_out_unit_list != null && m_Variables_out_unit_list.Length > 0)
					{
						object[] units = tileNode.units.ToArray();
						m_Variables_out_unit_list[0].SetValue( graph_context, units );
						unitsFound = units.Length > 0;
					}
					else
					{
						unitsFound = (tileNode.units.Count > 0);
					}
				}
			}
            FireOutput(graph_context , unitsFound ? m_Output_found : m_Output_not_found);
        }
	}
}
