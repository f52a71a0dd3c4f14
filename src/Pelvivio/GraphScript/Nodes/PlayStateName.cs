/*
 * Plays a named Animator state on the input object, then fires playing.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class PlayStateName : Node
    {
        Node.Receiver[] m_Output_playing;
        Variable[] m_Variables_in_object;
        Variable[] m_Variables_in_state_name;

        internal void Input_play(GraphInstance.Context graph_context)
        {
            GameObject obj = m_Variables_in_object[0].GetValue(graph_context) as GameObject;
            // The as-cast leaves obj null for values that are not GameObjects, so a missing object
            // or Animator skips playback but still fires playing.
            if (obj != null)
            {
                Animator anim = obj.GetComponent<Animator> ();
                if (anim != null)
                {
                    // The state name is read only once an Animator has been found.
                    string state_name = (string)m_Variables_in_state_name[0].GetValue(graph_context);
                    anim.Play ( state_name );
                }
            }

            FireOutput(graph_context, m_Output_playing);
        }
    }
}
