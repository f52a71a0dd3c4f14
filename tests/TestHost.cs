/*
 * Gives each test its own temporary folder, used both as the persistent data path and as the last
 * resource folder, and captures console output into a buffer read through Log until Dispose
 * restores it. Graph turns compact text lines into a GraphTemplate; a test then either saves it
 * with WriteGraph, so the engine can load it by name from the resource folders, or attaches it to
 * a new object with Run. Frames then advances the engine. The constructor runs first and Dispose
 * runs last, so every test sees a fresh shared engine state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Pelvivio.GraphScript;
using Xunit;

// The code keeps much static state (messaging, metrics queue, graph cache, the engine's scene).
[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Plays the engine for a test: a fresh scene and data folder, a resource folder of its own, the
/// log captured. Graphs are written one node a line: "Kind Field:type=value out>node.input var~name"
/// (a variable link names the variable node's field, or its id); connections a line leaves out are
/// added with no links.
/// </summary>
public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// The "N" format gives 32 hex digits without dashes, so each test instance gets a distinct
    /// folder, which Dispose deletes recursively.
    /// </summary>
    protected readonly string Folder = Path.Combine( Path.GetTempPath(), "pelvivio-" + Guid.NewGuid().ToString( "N" ) );
    readonly StringWriter m_Log = new StringWriter();
    /// <summary>
    /// Field initializers run before the constructor body, so this holds the real console writer
    /// before it is redirected.
    /// </summary>
    readonly TextWriter m_Out = System.Console.Out;

    protected EngineTest()
    {
        Directory.CreateDirectory( Folder );
        Application.persistentDataPath = Folder;
        // The list is static, so clearing it drops the previous test's deleted folder before the
        // build output's Resources folder and this test's folder are added.
        EngineHost.ResourceFolders.Clear();
        EngineHost.ResourceFolders.Add( Path.Combine( AppContext.BaseDirectory, "Resources" ) );
        EngineHost.ResourceFolders.Add( Folder );
        System.Console.SetOut( m_Log );
    }

    public void Dispose()
    {
        // Quit runs while output is still redirected, so anything it writes lands in Log; the
        // folder is removed only after the engine is done.
        EngineHost.Quit();
        System.Console.SetOut( m_Out );
        Directory.Delete( Folder, true );
    }

    protected string Log
    {
        get { return m_Log.ToString(); }
    }

    /// <summary>
    /// Node ids are positions in the list, counted from zero. For example, "Foo m_X:int=3
    /// Out&gt;1.In var~hp" gives node Foo with data field m_X of type int and value "3", an output
    /// Out linked to input In of the second node, and a variable link to the variable node whose
    /// first field is named hp.
    /// </summary>
    protected static GraphTemplate Graph( string name, params string[] lines )
    {
        var graph = new GraphTemplate();
        graph.name = name;
        var named_links = new List<KeyValuePair<GraphTemplate.LinkDescription, string>>();
        foreach( string line in lines )
        {
            // Tokens are separated by spaces, and repeated spaces are ignored, so a value can
            // never contain a space.
            string[] tokens = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
            var node = new GraphTemplate.NodeDescription { Name = tokens[ 0 ] };
            for( int i = 1; i < tokens.Length; i++ )
            {
                string token = tokens[ i ];
                if( token.Contains( '>' ) )
                {
                    // Splitting on both characters turns "out>3.in" into three parts, so neither
                    // name may contain '>' or '.'.
                    string[] parts = token.Split( '>', '.' );
                    Connection( node.OutputConnections, parts[ 0 ] ).Links.Add(
                        new GraphTemplate.LinkDescription { ToNodeId = int.Parse( parts[ 1 ] ), ToInputName = parts[ 2 ] } );
                }
                else if( token.Contains( '~' ) )
                {
                    string[] parts = token.Split( '~' );
                    var link = new GraphTemplate.LinkDescription();
                    // A name that is not a number leaves ToNodeId at 0 from the failed parse. It
                    // is resolved after all lines are read, because the variable node may come
                    // later.
                    if( !int.TryParse( parts[ 1 ], out link.ToNodeId ) )
                        named_links.Add( new KeyValuePair<GraphTemplate.LinkDescription, string>( link, parts[ 1 ] ) );
                    Connection( node.VariableConnections, parts[ 0 ] ).Links.Add( link );
                }
                else
                {
                    // Splitting at most in two keeps later ':' or '=' in the value:
                    // "Text:string=a=b" gives type string and value "a=b". A token lacking either
                    // character throws.
                    string[] parts = token.Split( ':', 2 );
                    string[] type_value = parts[ 1 ].Split( '=', 2 );
                    node.DataFields.Add( new GraphTemplate.DataFieldDescription
                        { Name = parts[ 0 ], Type = type_value[ 0 ], Value = type_value[ 1 ] } );
                }
            }
            // The node class's non-public instance fields fill in empty connections. "m_Output_X"
            // adds output X (the prefix is 9 characters), and an array "m_Variables_X" adds
            // variable connection X (the prefix is 12). Connections that already have links are
            // kept as they are.
            Type type = typeof( GraphTemplate ).Assembly.GetType( "Pelvivio.GraphScript.Nodes." + node.Name );
            if( type != null )
            {
                foreach( FieldInfo field in type.GetFields( BindingFlags.Instance | BindingFlags.NonPublic ) )
                {
                    if( field.Name.StartsWith( "m_Output_" ) )
                        Connection( node.OutputConnections, field.Name.Substring( 9 ) );
                    else if( field.Name.StartsWith( "m_Variables_" ) && field.FieldType.IsArray )
                        Connection( node.VariableConnections, field.Name.Substring( 12 ) );
                }
            }
            graph.NodeDescriptions.Add( node );
        }
        // The first node whose name ends in "Variable" and whose first data field has the given
        // name wins. FindIndex yields -1 when no node matches.
        foreach( KeyValuePair<GraphTemplate.LinkDescription, string> named in named_links )
            named.Key.ToNodeId = graph.NodeDescriptions.FindIndex(
                ( x ) => x.Name.EndsWith( "Variable" ) && x.DataFields.Count > 0 && x.DataFields[ 0 ].Name == named.Value );
        return graph;
    }

    /// <summary>
    /// Find-or-add, so repeated tokens for one connection append to the same link list.
    /// </summary>
    static GraphTemplate.ConnectionDescription Connection( List<GraphTemplate.ConnectionDescription> list, string name )
    {
        GraphTemplate.ConnectionDescription connection = list.Find( ( x ) => x.Name == name );
        if( connection == null )
        {
            connection = new GraphTemplate.ConnectionDescription { Name = name };
            list.Add( connection );
        }
        return connection;
    }

    // Writes the graph as an asset file in this test's resource folder.
    protected void WriteGraph( GraphTemplate graph )
    {
        // IncludeFields is needed because the description types carry public fields, such as
        // ToNodeId, which is passed as an out argument. The file name is the graph name, so a
        // lookup by name can find it.
        File.WriteAllText( Path.Combine( Folder, graph.name + ".json" ),
                           JsonSerializer.Serialize( graph, new JsonSerializerOptions { IncludeFields = true } ) );
    }

    // An object running the graph, as the engine runs it.
    protected static GraphScriptComponent Run( GraphTemplate graph, string name = "runner" )
    {
        var component = new GameObject( name ).AddComponent<GraphScriptComponent>();
        component.GraphScript = graph;
        return component;
    }

    protected static void Frames( int count )
    {
        // Each frame runs the update step and then the GUI step, in that order.
        for( int i = 0; i < count; i++ )
        {
            EngineHost.Step();
            EngineHost.GUIStep();
        }
    }
}
