/*
 * Finds a shader by name and puts it, together with a chosen colour, on the material of every
 * Renderer under the input object, then fires done. The name comes from the connected variable or
 * the stored Name, and the colour from the stored DefaultColor index.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class SetShader : Node
    {
        Node.Receiver[] m_Output_done;
        Variable[] m_Variables_in_object;
        Variable[] m_Variables_in_name;

        enum Fields
        {
            Name,
            DefaultColor,
        }

        /// <summary>
        /// Values map by position to the cases below, so reordering them changes which stored index
        /// picks which colour.
        /// </summary>
        enum ColorEnum
        {
            Grey,
            Black,
            White,
            Red,
            Green,
            Blue
        }

        internal void Input_set(GraphInstance.Context graph_context)
        {
            GameObject target = (GameObject)m_Variables_in_object[0].GetValue(graph_context);
            Renderer[] renderers = target.GetComponentsInChildren<Renderer>();
            string shader_name = (string)(m_Variables_in_name.Length > 0 ?
                                          m_Variables_in_name[0].GetValue (graph_context) :
                                          graph_context.GetNodeDataValues(this)[ (int)Fields.Name ]);
            Shader new_shader = Shader.Find ( shader_name );
            Color color = Color.grey;

            // Grey is the starting value, so index 0 and any index outside the enum keep grey;
            // index 3 gives red.
            switch ((int)graph_context.GetNodeDataValues(this)[ (int)Fields.DefaultColor ])
            {
                case (int)ColorEnum.Black:
                    color = Color.black;
                    break;
                case (int)ColorEnum.White:
                    color = Color.white;
                    break;
                case (int)ColorEnum.Red:
                    color = Color.red;
                    break;
                case (int)ColorEnum.Green:
                    color = Color.green;
                    break;
                case (int)ColorEnum.Blue:
                    color = Color.blue;
                    break;
            }

            // When Shader.Find returns null the renderers are left as they are and a warning
            // naming the shader and the context is logged; done fires either way.
            if (new_shader != null)
            {
                foreach (Renderer renderer in renderers)
                {
                    // The shader is set before the colour on each renderer's material.
                    renderer.material.shader = new_shader;
                    renderer.material.color  = color;
                }
            }
            else
            {
                Debug.LogWarning ( string.Format ( "Node SetShader - {0} not found. Graph {1}", shader_name, graph_context ) );
            }

            FireOutput(graph_context, m_Output_done);
        }
    }
}
