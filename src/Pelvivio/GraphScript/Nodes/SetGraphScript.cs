/*
 * Attaches a GraphScriptComponent to the input object or reuses one already there, points it at
 * the graph template named in the node's data and initialises it, then fires done.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class SetGraphScript : Node
    {
        Node.Receiver[] m_Output_done;
        Variable[] m_Variables_in_object;

        enum Fields
        {
            Graph,
            ManualUpdate,
        }

        internal void Input_set(GraphInstance.Context graph_context)
        {
            string graph_name = (string)graph_context.GetNodeDataValues(this)[ (int)Fields.Graph];
            bool manual_update = (bool)graph_context.GetNodeDataValues(this)[ (int)Fields.ManualUpdate ];
            GameObject obj = (GameObject)m_Variables_in_object[0].GetValue ( graph_context );

            if (obj != null)
            {
                GraphScriptComponent com = obj.GetComponent <GraphScriptComponent>();
                // An existing component is reused, so running this again on the same object
                // replaces its graph.
                if (com == null)
                    com = obj.AddComponent<GraphScriptComponent>();

                com.GraphScript = Resources.Load < GraphTemplate > ( graph_name );
                if ( com.GraphScript == null )
                    Debug.LogError ( "Failed to instantiate ai with graph " + graph_name );

                com.ManualUpdate = manual_update;
                // External variables and start-node message pairs are reset to empty arrays before
                // Initialise runs.
                com.ExternalVariables = new Processor.ExternalVariable[0];
                com.StartNodeToMessagesPairs = new GraphScriptComponent.StartNodeToMessagesPair[0];
                // With ManualUpdate on, the component is left disabled.
                com.enabled = !manual_update;
                com.Initialise();
            }
            FireOutput(graph_context, m_Output_done);
        }
    }
}
