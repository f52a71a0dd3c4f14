/*
 * Activates every GameObject held in the linked input variables, then fires the activated output
 * once. Values that are null or are not GameObjects are skipped.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class ActivateObject : Node
	{
        private Node.Receiver[] m_Output_activated;
        private Variable[] m_Variables_in_object;

		public ActivateObject() : base()
		{
		}
        internal void Input_activate(GraphInstance.Context graph_context)
        {
            foreach( Variable v in m_Variables_in_object )
            {
                GameObject gameObject = v.GetValue(graph_context) as GameObject;
                if( gameObject != null )
                {
					// A camera on the object is pushed onto the camera stack before the object is
					// activated. DeactivateObject pops the stack in the same case.
					if( gameObject.GetComponent<Camera>() != null )
						PelvivioCamera.CameraStack.Push( gameObject.GetComponent<Camera>() );
                    gameObject.SetActive( true );
                }
            }
			FireOutput(graph_context, m_Output_activated);
        }
    }
}
