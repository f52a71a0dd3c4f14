/*
 * Sets a named float shader property on the material of every Renderer under the input object,
 * then fires done.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class SetMaterialFloatProperty : Node
    {
        Node.Receiver[] m_Output_done;
        Variable[] m_Variables_in_object;
        Variable[] m_Variables_in_property_name;
        Variable[] m_Variables_in_property_value;

        enum Fields
        {
            PropertyName,
            PropertyValue,
        }

        internal void Input_set(GraphInstance.Context graph_context)
        {
            GameObject obj = (GameObject)m_Variables_in_object[0].GetValue ( graph_context );
            // The name and the value each come from a connected variable when one exists,
            // otherwise from the node's stored fields; the value must be a boxed float, so an int
            // input fails the cast.
            string name  = (string)(m_Variables_in_property_name.Length > 0 ?
                                      m_Variables_in_property_name[0].GetValue (graph_context) :
                                      graph_context.GetNodeDataValues(this)[ (int)Fields.PropertyName ]);
            float value  = (float)(m_Variables_in_property_value.Length > 0 ?
                                      m_Variables_in_property_value[0].GetValue (graph_context) :
                                      graph_context.GetNodeDataValues(this)[ (int)Fields.PropertyValue ]);

            // The search covers the object itself and all of its children, and each renderer found
            // gets the same name and value.
            Component[] renderers = obj.GetComponentsInChildren<Renderer>();
            foreach ( Renderer pRenderer in renderers )
                pRenderer.material.SetFloat ( name, value );

            FireOutput (graph_context, m_Output_done);
        }
    }
}
