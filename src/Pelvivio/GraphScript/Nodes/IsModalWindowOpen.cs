/*
 * Routes the graph to the yes receivers while ModalActive.State reports a modal window as open,
 * and to the no receivers otherwise.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class IsModalWindowOpen : Node
    {
        Node.Receiver[] m_Output_yes;
        Node.Receiver[] m_Output_no;

        internal void Input_check (GraphInstance.Context graph_context)
        {
            bool modal_is_open = ModalActive.State;

            FireOutput (graph_context, modal_is_open ? m_Output_yes : m_Output_no);
        }
    }
}
