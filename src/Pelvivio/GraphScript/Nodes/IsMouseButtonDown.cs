/*
 * Branches on whether the mouse button whose index is stored in the node's data was pressed this
 * frame.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class IsMouseButtonDown : Node
    {
        Receiver[] m_Output_yes;
        Receiver[] m_Output_no;

        enum Fields
        {
            Button,
        }

        internal void Input_check( GraphInstance.Context graph_context )
        {
            int button_id = (int)graph_context.GetNodeDataValues ( this )[ (int)Fields.Button];
            // Input.GetMouseButtonDown is true only in the frame the press begins, so a button
            // that is still held routes to no afterwards.
            bool is_down = Input.GetMouseButtonDown ( button_id );
            FireOutput(graph_context, is_down ? m_Output_yes : m_Output_no);
        }
    }
}
