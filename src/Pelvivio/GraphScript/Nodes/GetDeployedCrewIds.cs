/*
 * Writes the crew ids for the current level to the id list output and fires done.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class GetDeployedCrewIds : Node
	{
        private Node.Receiver[] m_Output_done;
        private Variable[] m_Variables_out_id_list;

		public GetDeployedCrewIds() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
		    // The level's required crew list is used when it has any entries; otherwise the
		    // player's whole roster is used.
		    string[] required = Player.CurrentLevel.RequiredPlayerCrewMembers.Count > 0 ? Player.CurrentLevel.RequiredPlayerCrewMembers.ToArray() : Player.CrewRoster;
            m_Variables_out_id_list[0].SetValue( graph_context, required );
            FireOutput(graph_context, m_Output_done);
        }
	}
}
