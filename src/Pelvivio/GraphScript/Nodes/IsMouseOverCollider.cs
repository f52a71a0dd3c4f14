/*
 * Tests whether the mouse cursor points at the collider of the object on the input variable,
 * firing yes on a hit and no otherwise.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class IsMouseOverCollider : Node
    {
        Receiver[] m_Output_yes;
        Receiver[] m_Output_no;
        Variable[] m_Variables_in_object;

        enum Fields
        {
            Button,
        }

        internal void Input_check( GraphInstance.Context graph_context )
        {
            GameObject obj = (GameObject)m_Variables_in_object[0].GetValue ( graph_context );
            bool is_over = false;
            // A null object, or one with no Collider, skips the ray test and takes the no branch.
            if (obj != null)
            {
                Collider col = obj.GetComponent<Collider>();
                if (col != null)
                {
                    Ray ray = PelvivioCamera.ActiveCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    // Collider.Raycast tests only this collider rather than the whole scene, and
                    // counts hits within 100 units along the cursor ray.
                    is_over = col.Raycast ( ray, out hit, 100f );
                }
            }
            FireOutput(graph_context, is_over ? m_Output_yes : m_Output_no);
        }
    }
}
