/*
 * Deactivates every GameObject in the linked input variables, skipping null or non-GameObject
 * values, then fires the deactivated output once.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class DeactivateObject : Node
	{
        private Node.Receiver[] m_Output_deactivated;
        private Variable[] m_Variables_in_object;

		public DeactivateObject() : base()
		{
		}
        internal void Input_deactivate(GraphInstance.Context graph_context)
        {
            foreach( Variable v in m_Variables_in_object )
            {
                GameObject gameObject = v.GetValue(graph_context) as GameObject;
                if( gameObject != null )
                {
					// An object with a Camera pops the top of the camera stack, matching the push
					// made by ActivateObject.
					if( gameObject.GetComponent<Camera>() != null )
						PelvivioCamera.CameraStack.Pop();
                    gameObject.SetActive( false );
                }
            }
			FireOutput(graph_context, m_Output_deactivated);
        }
    }
}
