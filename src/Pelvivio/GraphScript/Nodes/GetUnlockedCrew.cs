/*
 * Writes the player's crew roster to the unlocked crew output and fires done.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class GetUnlockedCrew : Node
	{
        private Node.Receiver[] m_Output_done;
        private Variable[] m_Variables_out_unlocked_crew_list;

		public GetUnlockedCrew() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
		    //set the output variables
            object[] unlocked_crew = Player.CrewRoster;
			
            // The array returned by Player.CrewRoster is stored as it is, with no copy made in
            // this node.
            m_Variables_out_unlocked_crew_list[0].SetValue( graph_context, unlocked_crew );
            FireOutput(graph_context, m_Output_done);
        }
	}
}
