/*
 * Turns a character object into a unit on a tile node. It initialises the unit through
 * NaviUnit.InitResourceUnit, gives it a crew member's type and gear, registers it with a running
 * brawl, and finally renames it to the crew member's id. The crew member is the player's one
 * matching the unit's name, or else a new instance built from the enemy or crew templates.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class SetupCharacterOnTileNode : Node
    {
        Node.Receiver[] m_Output_done;
        Variable[] m_Variables_in_character;
        Variable[] m_Variables_in_tile_node;

        internal void Input_setup(GraphInstance.Context graph_context)
        {
            GameObject tile_node_object = m_Variables_in_tile_node[0].GetValue(graph_context) as GameObject;
            GameObject character = m_Variables_in_character[0].GetValue(graph_context) as GameObject;

            TileNode tile_node = tile_node_object.GetComponent<TileNode> ();

            //mapnav
            Unit unit = (Unit)NaviUnit.InitResourceUnit( character, tile_node.mapnav, tile_node );

            // Set the unit type
            CrewMemberInstance cm = Player.GetCrewMember (unit.name);
            // Enemy templates are checked before crew templates, so a name present in both uses
            // the enemy template.
            if ( cm == null )
            {
                CrewMemberTemplate template = null;
                Configure.EnemyTemplates.TryGetValue ( unit.name, out template );
                if ( template == null )
                    Configure.CrewTemplates.TryGetValue ( unit.name, out template );

                cm = new CrewMemberInstance (template, PelvivioMetrics.GetUtcTimeTruncated());
            }
            unit.SetUnitType ( cm );

            // Add gear for the unit type
            string[] gear = cm.Gear;

            foreach(var card_gear in gear)
            {
                GameObject attachment = (GameObject)GameObject.Instantiate(Resources.Load("brawl_prefabs/cards/" + card_gear));
                BoneAttachment.ShowAttachment(character, attachment);
                GameObject.Destroy(attachment);
            }

            // Without a brawl the unit is neither hooked to unit events nor added to a side's unit
            // list.
            if ( Brawl.BrawlInstance != null ) // Only true for Brawl, not for Story
            {
                unit.Init(Brawl.BrawlInstance.OnUnitEvent);

                Brawl.GetUnits(unit.playerSide).Add(unit);
            }
            unit.OnMoveToNextNode += UnitHelpers.UnitLookAt;
            // The override sets yaw only; an OverrideRotation of 90 turns the unit to face +x.
            if (tile_node.UseOverrideRotation)
                unit.transform.rotation = Quaternion.Euler( 0f, tile_node.OverrideRotation, 0f );

            // Renaming comes last because the lookups above key on the unit's original name.
            unit.name = cm.Id;

            FireOutput(graph_context, m_Output_done);
        }
    }
}
