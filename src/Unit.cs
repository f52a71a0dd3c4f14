using UnityEngine;

/// <summary>
/// A character on the tile map: the crew member it plays, its side, and who hears of its events.
/// </summary>
public class Unit : NaviUnit
{
    public delegate void UnitEventHandler( Unit unit, string unit_event );
    public delegate void MoveToNextNodeHandler( Unit unit, TileNode next_node );

    public int playerSide;
    public event MoveToNextNodeHandler OnMoveToNextNode;

    CrewMemberInstance m_UnitType;
    UnitEventHandler m_EventHandler;

    public void SetUnitType( CrewMemberInstance unit_type )
    {
        m_UnitType = unit_type;
    }

    public void Init( UnitEventHandler event_handler )
    {
        m_EventHandler = event_handler;
    }
}
