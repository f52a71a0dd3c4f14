/*
 * Reparents one GameObject under another and fires the attached output.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class AttachAsChild : Node
	{
        private Node.Receiver[] m_Output_attached;
        private Variable[] m_Variables_in_object;
        private Variable[] m_Variables_in_parent;

		public AttachAsChild() : base()
		{
		}
        internal void Input_attach(GraphInstance.Context graph_context)
        {
            GameObject parent = (GameObject)m_Variables_in_parent[0].GetValue( graph_context );
            GameObject child = (GameObject)m_Variables_in_object[0].GetValue( graph_context );

            // World rotation and position are read before SetParent and written back afterwards as
            // local values. The child therefore ends up offset from the parent by its former world
            // pose.
            Quaternion rotation = child.transform.rotation;
            Vector3 position = child.transform.position;

            child.transform.SetParent( parent.transform, true );

            child.transform.localRotation = rotation;
            child.transform.localPosition = position; 

            FireOutput(graph_context, m_Output_attached);
        }
    }
}
