/*
 * Turns each input object, or each object in an input list, to face a target point on the
 * horizontal plane, then fires rotated. The target is a Vector3, a GameObject's position, or the
 * origin for any other value.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class RotateTowards : Node
    {
        Node.Receiver[] m_Output_rotated;
        Variable[] m_Variables_in_object;
        Variable[] m_Variables_in_to;

        void DoRotation ( GameObject rotatee, Vector3 look_at_point )
        {
            Vector3 objectPosition = rotatee.transform.position;
            Vector3 toVector = look_at_point- objectPosition;
            // Flatten vector
            toVector.y = 0;

            // With y zeroed the rotation is about the vertical axis only; a target at (3, 5, 4)
            // seen from an object at the origin gives the direction (0.6, 0, 0.8).
            Vector3 newDirection = toVector.normalized;
            rotatee.transform.rotation = Quaternion.LookRotation(newDirection);
        }

        internal void Input_rotate(GraphInstance.Context graph_context)
        {
            object to = m_Variables_in_to[0].GetValue ( graph_context );
            Vector3 look_at_point = (to is Vector3) ? (Vector3)to :
                                    (to is GameObject) ? ((GameObject)to).transform.position : Vector3.zero;
            foreach (var in_var in m_Variables_in_object)
            {
                object obj = in_var.GetValue ( graph_context );
                if ( obj is object[] )
                {
                    // Each list item is cast directly to GameObject, so every element must be one.
                    foreach ( object item in (object[])obj)
                    {
                        DoRotation ( (GameObject)item, look_at_point );
                    }
                }
                else if ( obj is GameObject )
                {
                    // Values that are neither a list nor a GameObject are passed over.
                    DoRotation ( (GameObject)obj, look_at_point );
                }
            }

            FireOutput(graph_context, m_Output_rotated);
        }
    }
}
