/*
 * The label text comes from a connected variable or, failing that, from the Text stored in the
 * node's data.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    /// <summary>
    /// Sets the text of the first PelvivioGUIText under the object.
    /// </summary>
    class SetGUILabel : Node
    {
        Node.Receiver[] m_Output_done;
        Variable[] m_Variables_in_object;
        Variable[] m_Variables_in_text;

        enum Fields
        {
            Text,
        }

        internal void Input_set(GraphInstance.Context graph_context)
        {
            GameObject obj = (GameObject)m_Variables_in_object[0].GetValue ( graph_context );

            // GetComponentInChildren checks the object itself before its children; when no
            // PelvivioGUIText is found nothing is written and done still fires.
            PelvivioGUIText tex = obj.GetComponentInChildren<PelvivioGUIText>();
            if ( tex != null )
            {
                // The text is resolved only once a target component exists.
                string text = (string)(m_Variables_in_text.Length > 0 ?
	                                      m_Variables_in_text[0].GetValue (graph_context) :
	                                      graph_context.GetNodeDataValues(this)[ (int)Fields.Text ]);

                tex.text = text;
            }
            FireOutput(graph_context, m_Output_done);
        }
    }
}
