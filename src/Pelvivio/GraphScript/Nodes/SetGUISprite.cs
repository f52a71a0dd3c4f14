/*
 * Loads a sprite from Resources by name and assigns it to the first UI Image on the input object
 * or its children, then fires done.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class SetGUISprite : Node
    {
        Node.Receiver[] m_Output_done;
        Variable[] m_Variables_in_object;
        Variable[] m_Variables_in_name;

        enum Fields
        {
            Name,
        }

        internal void Input_set(GraphInstance.Context graph_context)
        {
            GameObject obj = (GameObject)m_Variables_in_object[0].GetValue ( graph_context );

            UnityEngine.UI.Image spr = obj.GetComponentInChildren<UnityEngine.UI.Image>();
            if ( spr != null )
            {
                // The name comes from the connected variable when one exists, otherwise from the
                // Name stored in the node's data.
                string sprite_name = (string)(m_Variables_in_name.Length > 0 ?
                                          m_Variables_in_name[0].GetValue (graph_context) :
                                          graph_context.GetNodeDataValues(this)[ (int)Fields.Name ]);
                spr.sprite = Resources.Load < Sprite > ( sprite_name );
                // A failed load still assigns null to the Image and logs an error naming the
                // sprite.
                if ( spr.sprite == null )
                    Debug.LogError ( "Unable to find sprite " + sprite_name );
            }
            FireOutput(graph_context, m_Output_done);
        }
    }
}
