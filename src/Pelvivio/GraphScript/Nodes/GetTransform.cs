/*
 * Reads the world rotation and position of an object, writes them to whichever of the two outputs
 * are linked, then fires got.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class GetTransform : Node
	{
        private Node.Receiver[] m_Output_got;
        private Variable[] m_Variables_in_object;
        private Variable[] m_Variables_out_rotation;
		private Variable[] m_Variables_out_position; 

		public GetTransform() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
			GameObject source = (GameObject)m_Variables_in_object[0].GetValue( graph_context );

			// These are world values, not local ones, so every parent transform is already
			// applied.
			Quaternion rotation = source.transform.rotation;
			Vector3 position = source.transform.position;

			if( m_Variables_out_rotation.Length > 0 )
				m_Variables_out_rotation[0].SetValue( graph_context, rotation );
			if( m_Variables_out_position.Length > 0 )
				m_Variables_out_position[0].SetValue( graph_context, position );

            FireOutput(graph_context, m_Output_got);
        }
	}
}
