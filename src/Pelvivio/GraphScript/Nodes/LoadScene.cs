/*
 * Starts a scene load and waits until it finishes before firing loaded. Input_load stores the
 * returned AsyncOperation in the node's data and adds the node to OpenNodes, and each Tick reads
 * that operation back and checks isDone.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class LoadScene : Node
    {
        Receiver[] m_Output_loaded;
        Variable[] m_Variables_in_scene;

        enum Fields
        {
            Scene,
            Internal,
        }

        internal override void Tick(GraphInstance.Context graph_context)
        {
            var op = (AsyncOperation)graph_context.GetNodeDataValues(this)[(int)Fields.Internal];
            if ( op.isDone )
            {
                FireOutput(graph_context, m_Output_loaded);
            }
            else
            {
                // Re-adding the node to OpenNodes is what carries the wait on to a later Tick;
                // once isDone is true the node is not re-added, so loaded fires a single time.
                graph_context.OpenNodes.Add ( this );
            }
        }

        internal void Input_load(GraphInstance.Context graph_context)
        {
            // A connected scene variable takes priority over the scene name stored in the node's
            // data.
            string scene_name = (string)(m_Variables_in_scene.Length > 0 ?
                                         m_Variables_in_scene[0].GetValue (graph_context) :
                                         graph_context.GetNodeDataValues(this)[(int)Fields.Scene]);
            var op = Pelvivio.Utils.Singleton<SceneManager>.Instance.LoadScene(scene_name);

            // Tick reads the operation from this slot, so it must be stored before any Tick runs.
            graph_context.GetNodeDataValues ( this )[(int)Fields.Internal ] = op;
            graph_context.OpenNodes.Add ( this );
        }
    }
}
