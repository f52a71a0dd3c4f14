// Plain stand-in for the Unity engine (not the engine), used because the engine cannot run here:
// assets loaded from files in the resource folders, the application's settings, scene loading
// (which has nothing to load) and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly JsonSerializerOptions m_JsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
        };
        internal static readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

        public static Object Load( string path ) => Load( path, typeof( GameObject ) );
        public static T Load<T>( string path ) where T : Object => Load( path, typeof( T ) ) as T;

        // The first of the host's resource folders that holds the path wins; null when none does.
        public static Object Load( string path, Type systemTypeInstance )
        {
            if( path == null || systemTypeInstance == null || !typeof( Object ).IsAssignableFrom( systemTypeInstance ) )
                return null;
            foreach( string folder in EngineHost.ResourceFolders.ToArray() )
            {
                Object found = LoadFrom( folder, path, systemTypeInstance );
                if( found != null )
                    return found;
            }
            return null;
        }

        static Object LoadFrom( string folder, string path, Type type )
        {
            string full = Path.Combine( folder, path.TrimStart( '/' ).Replace( '/', Path.DirectorySeparatorChar ) );
            bool scriptable = typeof( ScriptableObject ).IsAssignableFrom( type );
            string file = scriptable ? ( File.Exists( full + ".json" ) ? full + ".json" : null ) :
                                       FindFile( Path.GetDirectoryName( full ), Path.GetFileName( full ) );
            if( file == null || type.IsAbstract || typeof( Component ).IsAssignableFrom( type ) )
                return null;
            // As in the engine, loading the same asset again gives the same object.
            string key = type.FullName + "|" + file;
            Object asset;
            if( m_Loaded.TryGetValue( key, out asset ) && asset != null )
                return asset;
            asset = Read( file, type, scriptable );
            if( asset != null )
            {
                asset.name = Path.GetFileNameWithoutExtension( file );
                m_Loaded[ key ] = asset;
            }
            return asset;
        }

        // A scriptable object from its JSON, a text from its file, anything else a blank placeholder
        // (a prefab object is not put into the scene).
        static Object Read( string file, Type type, bool scriptable )
        {
            if( type == typeof( TextAsset ) )
                return new TextAsset { text = File.ReadAllText( file ) };
            if( type == typeof( Object ) || type == typeof( GameObject ) )
                return new GameObject( "", false );
            if( !scriptable )
                return (Object)Activator.CreateInstance( type, true );
            try
            {
                return (Object)JsonSerializer.Deserialize( File.ReadAllText( file ), type, m_JsonOptions );
            }
            catch( JsonException exception )
            {
                Debug.LogError( "Unable to read " + file + ": " + exception.Message );
                return null;
            }
        }

        // The file with this name and any extension (or none); the engine's .meta files are not assets.
        static string FindFile( string directory, string file_name )
        {
            if( string.IsNullOrEmpty( file_name ) || !Directory.Exists( directory ) )
                return null;
            string[] files = Directory.GetFiles( directory );
            Array.Sort( files, StringComparer.Ordinal );
            foreach( string file in files )
            {
                string name = Path.GetFileName( file );
                if( name.EndsWith( ".meta", StringComparison.Ordinal ) )
                    continue;
                if( name == file_name || Path.GetFileNameWithoutExtension( name ) == file_name )
                    return file;
            }
            return null;
        }
    }

    // -------------------------------------------------------------------------------------------
    public static class Application
    {
        static string m_PersistentDataPath;

        public static bool isPlaying { get; set; } = true;

        // Default: "persistent" under the working directory; made when read.
        public static string persistentDataPath
        {
            get
            {
                string path = m_PersistentDataPath ?? Path.Combine( Directory.GetCurrentDirectory(), "persistent" );
                Directory.CreateDirectory( path );
                return path;
            }
            set { m_PersistentDataPath = value; }
        }
    }

    public class AsyncOperation
    {
        internal AsyncOperation() { }

        public bool isDone { get; internal set; }
    }

    // -------------------------------------------------------------------------------------------
    public static class Debug
    {
        public static void Log( object message ) => Write( "", message );
        public static void Log( object message, Object context ) => Write( "", message );
        public static void LogWarning( object message ) => Write( "Warning: ", message );
        public static void LogWarning( object message, Object context ) => Write( "Warning: ", message );
        public static void LogError( object message ) => Write( "Error: ", message );
        public static void LogError( object message, Object context ) => Write( "Error: ", message );

        static void Write( string prefix, object message )
        {
            System.Console.Out.WriteLine( prefix + ( message == null ? "Null" : message.ToString() ) );
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // There are no scenes here: the operation only completes at the next frame step.
        public static AsyncOperation LoadSceneAsync( string sceneName )
        {
            var operation = new AsyncOperation();
            EngineHost.m_PendingLoads.Add( operation );
            return operation;
        }
    }
}
