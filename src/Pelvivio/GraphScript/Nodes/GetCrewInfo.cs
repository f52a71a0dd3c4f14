/*
 * Looks up a crew template by the id in the crew name variable and writes its description and
 * title keys to whichever outputs are linked.
 */
using UnityEngine;

namespace Pelvivio.GraphScript.Nodes
{
	class GetCrewInfo : Node
	{
        private Node.Receiver[] m_Output_got;
        private Node.Receiver[] m_Output_not_found;
        private Variable[] m_Variables_in_crew_name;
        private Variable[] m_Variables_out_description;
        private Variable[] m_Variables_out_title;

		public GetCrewInfo() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
			string crewId = m_Variables_in_crew_name[0].GetValue( graph_context ) as string;

            CrewMemberTemplate crewMemberTemplate = null;
            // An unknown id fires not found and leaves both outputs untouched.
            if (!Configure.CrewTemplates.TryGetValue(crewId, out crewMemberTemplate))
            {
                FireOutput(graph_context, m_Output_not_found);
                return;
            }

            if (m_Variables_out_description != null && m_Variables_out_description.Length > 0)
            {
                // Keys are the template Id plus a suffix: Id abc gives abc_description and
                // abc_title. Each key is written only when its output is linked.
                m_Variables_out_description[0].SetValue(graph_context, crewMemberTemplate.Id + "_description");
            }
            if (m_Variables_out_title != null && m_Variables_out_title.Length > 0)
            {
                m_Variables_out_title[0].SetValue( graph_context, crewMemberTemplate.Id + "_title" );
            }
            FireOutput(graph_context, m_Output_got);
        }
	}
}
