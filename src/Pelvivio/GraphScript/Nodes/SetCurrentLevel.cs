/*
 * Sets Player.CurrentLevel to the entry of Configure.Levels at the given level number, then fires
 * done.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class SetCurrentLevel : Node
    {
        Node.Receiver[] m_Output_done;
        Variable[] m_Variables_in_level_number;

        enum Fields
        {
            LevelNumber,
        }

        internal void Input_set(GraphInstance.Context graph_context)
        {
            // The connected variable takes priority over the stored LevelNumber; the value must be
            // a boxed int and is used directly as the index.
            int level_number = (int)(m_Variables_in_level_number.Length > 0 ?
                                      m_Variables_in_level_number[0].GetValue (graph_context) :
                                      graph_context.GetNodeDataValues(this)[ (int)Fields.LevelNumber ]);

            Player.CurrentLevel = Configure.Levels [level_number];
            FireOutput(graph_context, m_Output_done);
        }
    }
}
