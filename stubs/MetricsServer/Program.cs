// Plain stand-in for the game's metrics backend, which cannot be had here: it listens on
// 127.0.0.1 at the port it is given, answers 200 to each POST and prints one line per post, the
// path and the JSON body.
using System;
using System.IO;
using System.Net;

class Program
{
    static int Main( string[] args )
    {
        int port = args.Length > 0 ? int.Parse( args[0] ) : 8080;
        var listener = new HttpListener();
        listener.Prefixes.Add( "http://127.0.0.1:" + port + "/" );
        listener.Start();
        Console.WriteLine( "Metrics stand-in listening on http://127.0.0.1:" + port + "/" );
        while( true )
        {
            HttpListenerContext context = listener.GetContext();
            string body;
            using( var reader = new StreamReader( context.Request.InputStream ) )
            {
                body = reader.ReadToEnd();
            }
            if( context.Request.HttpMethod == "POST" )
                Console.WriteLine( context.Request.Url.AbsolutePath + " " + body );
            context.Response.StatusCode = context.Request.HttpMethod == "POST" ? 200 : 405;
            context.Response.Close();
        }
    }
}
