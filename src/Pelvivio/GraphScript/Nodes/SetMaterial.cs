/*
 * Assigns the material from the second input to the Renderer on the first input object, then fires
 * done.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class SetMaterial : Node
    {
        Node.Receiver[] m_Output_done;
        Variable[] m_Variables_in_object;
        Variable[] m_Variables_in_material;

        internal void Input_set(GraphInstance.Context graph_context)
        {
            GameObject obj = (GameObject)m_Variables_in_object[0].GetValue ( graph_context );
            // The Renderer must be on the object itself; children are not searched.
            obj.GetComponent<Renderer>().material = (Material)m_Variables_in_material[0].GetValue(graph_context);
            FireOutput(graph_context, m_Output_done);
        }
    }
}
