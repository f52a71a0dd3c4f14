/*
 * For each connected object that carries a Unit, looks up the player's crew member by the unit's
 * name, applies it as the unit type and shows each of its gear cards on the object. Objects
 * without a Unit or without a matching crew member are left untouched, and populated fires once
 * after all objects have been handled.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class PopulateCrewMemberInstance : Node
    {
        Node.Receiver[] m_Output_populated;
        Variable[] m_Variables_in_crew_member;

        internal void Input_populate(GraphInstance.Context graph_context)
        {
            foreach (Variable variable in m_Variables_in_crew_member)
            {
                GameObject obj = variable.GetValue(graph_context) as GameObject;
                if (obj != null)
                {
                    // For now assume the object is an actor and not a prop
                    Unit unit = obj.GetComponent<Unit>();
                    if (unit != null)
                    {
                        CrewMemberInstance cm = Player.GetCrewMember (unit.name);
						if ( cm != null )
						{
	                        unit.SetUnitType ( cm );
	                        string[] gear = cm.Gear;

	                        foreach(var card_gear in gear)
	                        {
	                            // Each gear name is loaded from brawl_prefabs/cards, instantiated,
	                            // passed to BoneAttachment.ShowAttachment and then destroyed, so
	                            // only what ShowAttachment takes from it stays on the character.
	                            GameObject attachment = (GameObject)GameObject.Instantiate(Resources.Load("brawl_prefabs/cards/" + card_gear));
	                            BoneAttachment.ShowAttachment(obj, attachment);
	                            GameObject.Destroy(attachment);
	                        }
						}
                    }
                }
            }
            FireOutput(graph_context, m_Output_populated);
        }
    }
}
