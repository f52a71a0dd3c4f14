/*
 * Holds the player's state in static fields, seeded from Configure the first time Player is used.
 * The inventory is copied from the new-player counts, and each starting crew id becomes a
 * CrewMemberInstance built from its crew template.
 */
using System.Collections.Generic;

/// <summary>
/// The player's crew, items and current level, starting from the configuration's new player.
/// </summary>
public static class Player
{
    static readonly Dictionary<string, CrewMemberInstance> ms_Crew = new Dictionary<string, CrewMemberInstance>();
    static readonly Dictionary<string, int> ms_Inventory = new Dictionary<string, int>( Configure.NewPlayerInventory );

    public static Level CurrentLevel { get; set; }

    static Player()
    {
        // A starting id with no crew template throws KeyNotFoundException, and a repeated id
        // throws from Add; both happen inside the static constructor.
        foreach( string id in Configure.NewPlayerCrew )
            ms_Crew.Add( id, new CrewMemberInstance( Configure.CrewTemplates[ id ], PelvivioMetrics.GetUtcTimeTruncated() ) );
        // At least one level must be configured, or this indexing throws.
        CurrentLevel = Configure.Levels[ 0 ];
    }

    public static string[] CrewRoster
    {
        get { return new List<string>( ms_Crew.Keys ).ToArray(); }
    }

    public static int CrewCount
    {
        get { return ms_Crew.Count; }
    }

    public static string[] UnlockedItems
    {
        get { return Configure.NewPlayerUnlockedItems.ToArray(); }
    }

    public static bool IsCrewMember( string id )
    {
        return ms_Crew.ContainsKey( id );
    }

    // Null when the id is not in the crew.
    public static CrewMemberInstance GetCrewMember( string id )
    {
        CrewMemberInstance member;
        ms_Crew.TryGetValue( id, out member );
        return member;
    }

    public static int InventoryAvailableItemCount( string item_id )
    {
        int count;
        // An item missing from the inventory counts as 0, since TryGetValue leaves count at its
        // default.
        ms_Inventory.TryGetValue( item_id, out count );
        return count;
    }
}
