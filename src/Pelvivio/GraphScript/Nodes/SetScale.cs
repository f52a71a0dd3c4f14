/*
 * Applies one local scale to every connected object, then fires done.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class SetScale : Node
    {
        Node.Receiver[] m_Output_done;
        Variable[] m_Variables_in_object;
        Variable[] m_Variables_in_scale;

        internal void Input_set(GraphInstance.Context graph_context)
        {
            object scale = m_Variables_in_scale[0].GetValue(graph_context);
            // A Vector3 is used as it is; any other value is unboxed as a float and used on all
            // three axes, so 2f becomes (2, 2, 2).
            Vector3 scaleV = scale is Vector3 ? (Vector3)scale : new Vector3 ( (float)scale, (float)scale, (float)scale );

            foreach (Variable variable in m_Variables_in_object)
            {
                GameObject obj = variable.GetValue(graph_context) as GameObject;
                // Values that are not GameObjects are skipped.
                if (obj != null)
                {
                    obj.transform.localScale = scaleV;
                }
            }

            FireOutput(graph_context, m_Output_done);
        }
    }
}
