// The start: plays the engine's part (the engine cannot run here) and no more. It loads a graph
// from the resource folders, runs it on an object for some frames beside the metrics client and
// a game script, prints the console rows drawn in the last frame, and quits.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Pelvivio.GraphScript;

static class Program
{
    // Usage: GRAPH [FRAMES] [RESOURCE_FOLDER]
    static int Main( string[] args )
    {
        string graph_name = args.Length > 0 ? args[ 0 ] : "hello";
        int frames = args.Length > 1 ? int.Parse( args[ 1 ] ) : 30;

        // src/Resources and example/Resources are copied beside the program by the build.
        EngineHost.ResourceFolders.Clear();
        EngineHost.ResourceFolders.Add( Path.Combine( System.AppContext.BaseDirectory, "Resources" ) );
        if( args.Length > 2 )
            EngineHost.ResourceFolders.Add( Path.GetFullPath( args[ 2 ] ) );

        GraphTemplate graph = Resources.Load<GraphTemplate>( graph_name );
        if( graph == null )
        {
            System.Console.Error.WriteLine( "No graph '" + graph_name + "' in " + string.Join( ", ", EngineHost.ResourceFolders ) );
            return 1;
        }

        new GameObject( "Metrics" ).AddComponent<PelvivioMetrics>();
        new GameObject( "Game" ).AddComponent<Game>();
        new GameObject( "Graph" ).AddComponent<GraphScriptComponent>().GraphScript = graph;

        // Frames take their time, as the engine's do at 60 frames a second.
        for( int frame = 0; frame < frames; frame++ )
        {
            EngineHost.Step();
            EngineHost.GUIStep();
            System.Threading.Thread.Sleep( 1000 / 60 );
        }

        // The console's rows, one line a row: its labels from left to right.
        var rows = new SortedDictionary<float, List<string>>();
        foreach( EngineHost.Drawing drawing in EngineHost.Drawn )
        {
            if( drawing.kind != "Label" )
                continue;
            if( !rows.ContainsKey( drawing.rect.y ) )
                rows[ drawing.rect.y ] = new List<string>();
            rows[ drawing.rect.y ].Add( drawing.text );
        }
        foreach( List<string> row in rows.Values )
            System.Console.WriteLine( string.Join( " ", row ) );

        EngineHost.Quit();
        return 0;
    }
}

// What a game's own script does: reports the game's start and shows the frame on the console.
class Game : MonoBehaviour
{
    void Start()
    {
        PelvivioMetrics.TrackStartGame( false );
    }

    void Update()
    {
        Console.Track( "frame", Time.frameCount );
    }
}
