/*
 * Loads the game's items, crew and enemy templates, levels and new-player setup once from a JSON
 * text asset, the first time any member of Configure is touched, and keeps them in static
 * collections keyed by id. The static constructor parses the whole file, then walks each section
 * in turn. ReadTemplates and ToStrings do the conversions that the sections share.
 */
using UnityEngine;
using System.Collections.Generic;
using Pelvivio.JSON;

/// <summary>
/// The game's configuration, read once from the Configure file in Resources.
/// </summary>
public static class Configure
{
    public static readonly Dictionary<string, Item> Items = new Dictionary<string, Item>();
    public static readonly Dictionary<string, CrewMemberTemplate> CrewTemplates = new Dictionary<string, CrewMemberTemplate>();
    public static readonly Dictionary<string, CrewMemberTemplate> EnemyTemplates = new Dictionary<string, CrewMemberTemplate>();
    public static readonly List<Level> Levels = new List<Level>();

    // What a new player starts with
    public static readonly List<string> NewPlayerCrew = new List<string>();
    public static readonly List<string> NewPlayerUnlockedItems = new List<string>();
    public static readonly Dictionary<string, int> NewPlayerInventory = new Dictionary<string, int>();

    const string CONFIGURE_FILE = "Configure";

    /// <summary>
    /// Any missing key, value of the wrong shape or missing asset throws here; a missing asset
    /// fails on file.text because Resources.Load gives null. Such an error surfaces as a
    /// TypeInitializationException on the first use of Configure. A repeated Id in Items or in a
    /// template list also throws, from Dictionary.Add.
    /// </summary>
    static Configure()
    {
        TextAsset file = Resources.Load<TextAsset>( CONFIGURE_FILE );
        var data = (Dictionary<string, object>)Json.Deserialize( file.text );

        foreach( Dictionary<string, object> item in (List<object>)data[ "Items" ] )
            Items.Add( (string)item[ "Id" ], new Item( (string)item[ "Id" ] ) );
        ReadTemplates( (List<object>)data[ "CrewTemplates" ], CrewTemplates );
        ReadTemplates( (List<object>)data[ "EnemyTemplates" ], EnemyTemplates );
        foreach( Dictionary<string, object> level_data in (List<object>)data[ "Levels" ] )
        {
            // Each Level starts empty and only its required crew list is filled. Levels keep the
            // order of the JSON array, and Player takes index 0 as the starting level.
            var level = new Level();
            level.RequiredPlayerCrewMembers.AddRange( ToStrings( level_data[ "RequiredPlayerCrewMembers" ] ) );
            Levels.Add( level );
        }

        var new_player = (Dictionary<string, object>)data[ "NewPlayer" ];
        NewPlayerCrew.AddRange( ToStrings( new_player[ "Crew" ] ) );
        NewPlayerUnlockedItems.AddRange( ToStrings( new_player[ "UnlockedItems" ] ) );
        // The cast expects each count boxed as a long, so it is unboxed as long before it is
        // narrowed to int. Unboxing straight to int would throw InvalidCastException.
        foreach( KeyValuePair<string, object> count in (Dictionary<string, object>)new_player[ "Inventory" ] )
            NewPlayerInventory.Add( count.Key, (int)(long)count.Value );
    }

    static void ReadTemplates( List<object> list, Dictionary<string, CrewMemberTemplate> templates )
    {
        foreach( Dictionary<string, object> template in list )
            templates.Add( (string)template[ "Id" ], new CrewMemberTemplate( (string)template[ "Id" ], ToStrings( template[ "Gear" ] ) ) );
    }

    static string[] ToStrings( object list )
    {
        // Every element must be a string, or the cast throws InvalidCastException; an empty JSON
        // array gives an empty array.
        return ( (List<object>)list ).ConvertAll( ( x ) => (string)x ).ToArray();
    }
}
