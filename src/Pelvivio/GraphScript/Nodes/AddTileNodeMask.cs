/*
 * ORs the mask stored in the node's TileTypeMask field into the tile node's type mask, then fires
 * added.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class AddTileNodeMask : Node
	{
        private Node.Receiver[] m_Output_added;
		private Variable[] m_Variables_in_tile_node;

		private enum Fields
		{
			TileTypeMask
		}

		public AddTileNodeMask() : base()
		{
		}
        internal void Input_add(GraphInstance.Context graph_context)
        {
            GameObject tileNodeObject = m_Variables_in_tile_node[0].GetValue(graph_context) as GameObject;
			TileNode tileNode = tileNodeObject.GetComponent<TileNode>();
			if( tileNode != null )
			{
                int tileMask = (int)graph_context.GetNodeDataValues( this )[(int)Fields.TileTypeMask];
                // Bits are only ever added: an existing mask 5 with a stored 2 becomes 7. An
                // object without a TileNode is skipped, but the output still fires.
                tileNode.tileTypeMask = (TileNode.TileType)((int)tileNode.tileTypeMask | tileMask);
			}
			FireOutput(graph_context, m_Output_added);
		}
}
}
