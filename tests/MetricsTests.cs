/*
 * Tests the game's metrics reporting against a real HTTP listener on loopback: events are posted
 * through PelvivioMetrics and the tests read back what arrived. Frames are stepped by hand, and a
 * static game clock, advanced with each frame, stamps every post, so retry delays can be measured
 * in game time. PelvivioMetrics keeps its queue and retry state in static fields, so NewRun resets
 * them by reflection before each simulated launch of the game. A file in the test folder carries
 * unsent events across Quit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Pelvivio.JSON;
using Xunit;

public class MetricsTests : EngineTest
{
    // A backend on loopback that answers each post with Status and records when (in game time) it came.
    class Backend : IDisposable
    {
        readonly HttpListener m_Listener = new HttpListener();
        public readonly string Url;
        public volatile int Status = 200;
        public readonly List<KeyValuePair<float, string>> Posts = new List<KeyValuePair<float, string>>();

        /// <summary>
        /// Port 0 makes the OS pick a free port; the probe is stopped at once so that the listener
        /// can take that port under the Url.
        /// </summary>
        public Backend()
        {
            var probe = new TcpListener( IPAddress.Loopback, 0 );
            probe.Start();
            Url = "http://127.0.0.1:" + ( (IPEndPoint)probe.LocalEndpoint ).Port + "/v1/";
            probe.Stop();
            m_Listener.Prefixes.Add( Url );
            m_Listener.Start();
            // A background thread, so a test that ends without Dispose cannot keep the process
            // alive.
            new Thread( Serve ) { IsBackground = true }.Start();
            // The environment variable hands the Url to the metrics code under test.
            Environment.SetEnvironmentVariable( "PELVIVIO_METRICS_URL", Url );
        }

        void Serve()
        {
            while( true )
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, and that ends this thread.
                try { context = m_Listener.GetContext(); }
                catch( Exception ) { return; }
                string body = new StreamReader( context.Request.InputStream ).ReadToEnd();
                lock( Posts )
                    Posts.Add( new KeyValuePair<float, string>( ms_Clock, context.Request.Url.AbsolutePath + " " + body ) );
                context.Response.StatusCode = Status;
                context.Response.Close();
            }
        }

        /// <summary>
        /// Each post is stored as its path, a space and then the JSON body; the Substring skips
        /// /v1/, the metric name and the space, so for trackItemUsed (13 letters) the body starts
        /// at index 18. A new list is returned, so callers hold a snapshot.
        /// </summary>
        public List<KeyValuePair<float, Dictionary<string, object>>> Received( string metric )
        {
            var found = new List<KeyValuePair<float, Dictionary<string, object>>>();
            lock( Posts )
                foreach( KeyValuePair<float, string> post in Posts )
                    if( post.Value.StartsWith( "/v1/" + metric + " " ) )
                        found.Add( new KeyValuePair<float, Dictionary<string, object>>( post.Key,
                            (Dictionary<string, object>)Json.Deserialize( post.Value.Substring( metric.Length + 5 ) ) ) );
            return found;
        }

        public void Dispose()
        {
            m_Listener.Close();
        }
    }

    /// <summary>
    /// Game time as seen by the listener thread; only FramesUntil advances it.
    /// </summary>
    static float ms_Clock;

    // A run of the game is a new process: its queue starts empty and with no wait.
    static void NewRun()
    {
        ( (IList)typeof( PelvivioMetrics ).GetField( "m_MetricPostQueue", BindingFlags.NonPublic | BindingFlags.Static ).GetValue( null ) ).Clear();
        typeof( PelvivioMetrics ).GetField( "m_Retry", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, null );
    }

    // Frames of a quarter second, each long enough in real time for a post on loopback to be answered.
    static async Task FramesUntil( Func<bool> done )
    {
        // At most 200 frames, that is 50 seconds of game time; the final assert fails the test if
        // done never came true.
        for( int frame = 0; frame < 200 && !done(); frame++ )
        {
            EngineHost.Step( 0.25f );
            ms_Clock += 0.25f;
            // The real-time pause lets the listener thread answer before the next frame.
            await Task.Delay( 20 );
        }
        Assert.True( done() );
    }

    [Fact]
    public async Task TrackedEventIsPostedAsJsonWithItsParametersAndDefaults()
    {
        using( var backend = new Backend() )
        {
            NewRun();
            new GameObject( "metrics" ).AddComponent<PelvivioMetrics>();
            PelvivioMetrics.TrackLevelStart( 2, "harbour" );
            await FramesUntil( () => backend.Received( "trackLevelStart" ).Count > 0 );

            Dictionary<string, object> body = backend.Received( "trackLevelStart" )[ 0 ].Value;
            // Json gives whole numbers back as long, hence 2L.
            Assert.Equal( 2L, body[ "level_index" ] );
            Assert.Equal( "harbour", body[ "name" ] );
            Assert.Equal( "ANDROID", body[ "platform" ] );
            // A date and time to the second, with no zone suffix.
            Assert.Matches( "^\\d{4}-\\d\\d-\\d\\dT\\d\\d:\\d\\d:\\d\\d$", (string)body[ "time" ] );
            Assert.Equal( PelvivioBackend.GetUnityUserId(), body[ "unity_id" ] );
            Assert.Equal( BuildNumber.GetScriptBuildDateTime(), body[ "build_date" ] );
            Assert.Equal( BuildNumber.GetBuildVersion(), body[ "build_version" ] );
        }
    }

    [Fact]
    public async Task FailedEventWaitsLongerEachTimeIsSavedOnQuitAndSentByTheNextRun()
    {
        using( var backend = new Backend() )
        {
            backend.Status = 500;
            NewRun();
            new GameObject( "metrics" ).AddComponent<PelvivioMetrics>();
            PelvivioMetrics.TrackItemUsed( "rope" );
            // With the backend answering 500, every post fails and is tried again.
            await FramesUntil( () => backend.Received( "trackItemUsed" ).Count >= 3 );
            var tries = backend.Received( "trackItemUsed" );
            // Each wait must be more than double the one before: a first gap of 1 s requires the
            // next gap to exceed 2 s.
            Assert.True( tries[ 2 ].Key - tries[ 1 ].Key > 2 * ( tries[ 1 ].Key - tries[ 0 ].Key ) );

            // Quitting writes the still unsent event to metrics.dat in the test folder.
            EngineHost.Quit();
            string file = Path.Combine( Folder, "metrics.dat" );
            Assert.Contains( "trackItemUsed", File.ReadAllText( file ) );

            NewRun();
            backend.Status = 200;
            // The new component reads the file and deletes it at once, before any frame runs.
            new GameObject( "metrics" ).AddComponent<PelvivioMetrics>();
            Assert.False( File.Exists( file ) );
            await FramesUntil( () => backend.Received( "trackItemUsed" ).Count > 3 );
            // The resent event keeps the time stamped on its first try rather than taking a new
            // one.
            Assert.Equal( tries[ 0 ].Value[ "time" ], backend.Received( "trackItemUsed" )[ 3 ].Value[ "time" ] );
        }
    }
}
