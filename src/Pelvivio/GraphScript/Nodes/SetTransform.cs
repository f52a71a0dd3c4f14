/*
 * Sets the world rotation and world position of the input object from whichever of those inputs
 * are connected, then fires done.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class SetTransform : Node
    {
        Node.Receiver[] m_Output_done;
        Variable[] m_Variables_in_object;
        Variable[] m_Variables_in_rotation;
        Variable[] m_Variables_in_position;

        internal void Input_set(GraphInstance.Context graph_context)
        {
            GameObject obj = (GameObject)m_Variables_in_object[0].GetValue ( graph_context );

            // An unconnected input leaves that part unchanged; connected values must be a boxed
            // Quaternion and a boxed Vector3.
            if (m_Variables_in_rotation.Length > 0)
            {
                obj.transform.rotation = (Quaternion)m_Variables_in_rotation[0].GetValue(graph_context);
            }

            if (m_Variables_in_position.Length > 0)
            {
                obj.transform.position = (Vector3)m_Variables_in_position[0].GetValue(graph_context);
            }

            FireOutput(graph_context, m_Output_done);
        }
    }
}
