using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	/// <summary>
	/// Lists configured crew ids the player has not unlocked.
	/// </summary>
	class GetLockedCrew : Node
	{
        private Node.Receiver[] m_Output_done;
        private Variable[] m_Variables_out_locked_crew_list;

		public GetLockedCrew() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
		    //determine which crew ids are available, but not unlocked yet

			//get number of crew members in configure
            var crewCountUnlocked = Player.CrewCount;
            var crewCountConfig = Configure.CrewTemplates.Count;
            // The array is sized from the counts, so it holds the right amount only if
            // Player.CrewCount equals the configured templates the player owns.
            var lockedCrewCount = crewCountConfig - crewCountUnlocked;

            var lockedCrewIds = new string[lockedCrewCount];

            int i = 0;
            //get a list of crew members in configure
            foreach (var crewId in Configure.CrewTemplates.Keys)
            {
                //if the crew id is not in the player roster, add it to the list of locked crew
                if (!Player.IsCrewMember(crewId))
                {
                    lockedCrewIds[i] = crewId;
                    i++;
                }
			}
			// Arrays are covariant, so the string array is passed as object[] without copying.
			object[] locked_crew = lockedCrewIds;
            m_Variables_out_locked_crew_list[0].SetValue( graph_context, locked_crew );
            FireOutput(graph_context, m_Output_done);
        }
	}
}
