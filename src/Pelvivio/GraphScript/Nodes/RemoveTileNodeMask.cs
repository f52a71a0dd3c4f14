/*
 * Clears the bits in the node's stored mask from the tileTypeMask of the TileNode on the input
 * object, then fires removed.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class RemoveTileNodeMask : Node
    {
        Node.Receiver[] m_Output_removed;
        Variable[] m_Variables_in_tile_node;

        enum Fields
        {
            TileTypeMask,
        }

        internal void Input_remove(GraphInstance.Context graph_context)
        {
            GameObject node = m_Variables_in_tile_node[0].GetValue(graph_context) as GameObject;
            var tile_node_comp = node.GetComponent<TileNode> ();
            // An object without a TileNode is skipped, and removed still fires.
            if (tile_node_comp != null)
            {
                var mask = (int)graph_context.GetNodeDataValues (this)[ (int)Fields.TileTypeMask ];
                // ANDing with the complement clears only the masked bits: mask 0b0110 applied to
                // 0b1111 leaves 0b1001.
                tile_node_comp.tileTypeMask = (TileNode.TileType)((int)tile_node_comp.tileTypeMask & ~mask);
            }
            FireOutput(graph_context, m_Output_removed);
        }
    }
}
