/*
 * Tracks one brawl: Awake makes the newest Brawl the shared instance and empties the side unit
 * lists, GetUnits creates a side's list on first request, and Win or Resign report the level
 * index, elapsed milliseconds and outcome to the metrics client.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The running brawl: the object carrying it starts one, Win or Resign ends it and reports the
/// level's end.
/// </summary>
public class Brawl : MonoBehaviour
{
    public static Brawl BrawlInstance;

    /// <summary>
    /// After a Clear, lists fetched earlier are detached: GetUnits then returns a new list for that
    /// side.
    /// </summary>
    static readonly Dictionary<int, List<Unit>> ms_Units = new Dictionary<int, List<Unit>>();
    readonly System.Diagnostics.Stopwatch m_Elapsed = System.Diagnostics.Stopwatch.StartNew();

    void Awake()
    {
        BrawlInstance = this;
        ms_Units.Clear();
    }

    void OnDestroy()
    {
        if( BrawlInstance == this )
            BrawlInstance = null;
    }

    // The live list of that side's units.
    public static List<Unit> GetUnits( int side )
    {
        List<Unit> units;
        if( !ms_Units.TryGetValue( side, out units ) )
        {
            units = new List<Unit>();
            ms_Units[ side ] = units;
        }
        return units;
    }

    public void OnUnitEvent( Unit unit, string unit_event )
    {
        Debug.Log( string.Format( "Brawl: {0} {1}", unit.name, unit_event ) );
    }

    public static void Win()
    {
        End( true );
    }

    public static void Resign()
    {
        End( false );
    }

    static void End( bool player_won )
    {
        if( BrawlInstance == null )
            return;
        PelvivioMetrics.TrackLevelEnd( Configure.Levels.IndexOf( Player.CurrentLevel ), (int)BrawlInstance.m_Elapsed.ElapsedMilliseconds, player_won );
        // Clearing the instance makes a second Win or Resign return at the check above without
        // reporting again.
        BrawlInstance = null;
        ms_Units.Clear();
    }
}
