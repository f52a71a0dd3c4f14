/*
 * Reads, writes, checks and deletes JSON list files, resolving a bare name against
 * Application.persistentDataPath unless the caller marks the name as absolute.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Pelvivio.JSON;

/// <summary>
/// Lists kept as JSON files, by default under the application's data folder.
/// </summary>
public static class PelvivioFileHelpers
{
    static string GetPath( string file_name, bool absolute_path )
    {
        // For example, "saves.json" with absolute_path false becomes
        // persistentDataPath/saves.json. Path.Combine returns the second argument alone when that
        // argument is itself rooted.
        return absolute_path ? file_name : Path.Combine( Application.persistentDataPath, file_name );
    }

    public static bool IsExisting( string file_name, bool absolute_path )
    {
        return File.Exists( GetPath( file_name, absolute_path ) );
    }

    // An unreadable file gives an empty list.
    public static List<object> LoadListFromDisk( string file_name, bool log_errors, bool absolute_path )
    {
        List<object> list = null;
        try
        {
            // A missing file or folder raises an IOException subtype, which is caught below. Valid
            // JSON that is not an array comes through as null by way of the as cast.
            list = Json.Deserialize( File.ReadAllText( GetPath( file_name, absolute_path ) ) ) as List<object>;
        }
        catch( IOException e )
        {
            if( log_errors )
                Debug.LogError( "Unable to read " + file_name + ": " + e.Message );
        }
        if( list == null && log_errors )
            Debug.LogError( "No list in " + file_name );
        return list ?? new List<object>();
    }

    public static void SaveListToDisk( string file_name, List<object> list, bool log_errors )
    {
        try
        {
            // Saving always resolves the name under persistentDataPath; no absolute form is
            // offered here.
            File.WriteAllText( GetPath( file_name, false ), Json.Serialize( list ) );
        }
        catch( IOException e )
        {
            if( log_errors )
                Debug.LogError( "Unable to write " + file_name + ": " + e.Message );
        }
    }

    public static void Kill( string file_name, bool absolute_path )
    {
        File.Delete( GetPath( file_name, absolute_path ) );
    }
}
