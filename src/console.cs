/*
 * Track turns any value into text for one ConsoleObject, which Verify creates on first use and
 * keeps across scene loads. The constants, nameWidth and colours here drive ConsoleObject's
 * layout, and each ConsoleVar holds one row's text and the frame it was last refreshed.
 */
using UnityEngine;

/// <summary>
/// Tracks named values on the on-screen ConsoleObject, made on first use.
/// </summary>
public static class Console
{
    // Constants
    // ------------------------
    public const int rowHeight = 18;
    public const string nameSuffix = "";
    public const string title = "Console:";

    // Members
    // ----------------------
    public static ConsoleObject co;
    public static int nameWidth = 0;
    public static Color cActive = Color.white;
    public static Color cInactive = Color.grey;

    // Helpers
    // ---------------
    static void Verify()
    {
        // Unity's == also treats a destroyed object as null, so a destroyed console is recreated.
        if( co == null )
        {
            GameObject holding = (GameObject)Object.Instantiate( new GameObject("ConsoleObject"),
                                                                 Vector3.zero, Quaternion.identity );
            Object.DontDestroyOnLoad(holding);
            co = holding.AddComponent<ConsoleObject>();
        }
    }

    public static void Track( string name, object val )
    {
        Verify();
        co.Track( name, val == null ? "null" : val.ToString() );
    }
}

public class ConsoleVar
{
    public string name;
    public string val;
    public int lastupdate;
    public bool enabled = true;

    public ConsoleVar( string name, string val )
    {
        // ConsoleObject.Track compares names that carry the same suffix.
        this.name = name+Console.nameSuffix;
        Refresh( val );
    }

    /// <summary>
    /// A paused row keeps its old value and frame, and IsUpToDate holds only within the refreshing
    /// frame, so any row not tracked every frame draws greyed.
    /// </summary>
    public void Refresh( string val )
    {
        if( !enabled )
            return;

        lastupdate = Time.frameCount;
        this.val = val;
    }

    public bool IsUpToDate()
    {
        return lastupdate==Time.frameCount;
    }
}
