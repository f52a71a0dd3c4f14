// Plain stand-in for the Unity engine (not the engine), used because the engine cannot run here:
// a web request that posts bytes with headers over real HTTP and is polled until it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient m_Client = new HttpClient();

        readonly object m_Lock = new object();
        bool m_IsDone;
        string m_Error;
        string m_Text;

        // Starts the request and returns at once; poll isDone.
        public WWW( string url, byte[] postData, Dictionary<string, string> headers )
        {
            var header_copy = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>( headers );
            Task.Run( () => Send( url, postData, header_copy ) );
        }

        async Task Send( string url, byte[] post_data, Dictionary<string, string> headers )
        {
            string error = null;
            string text = "";
            try
            {
                using( var request = new HttpRequestMessage( post_data != null ? HttpMethod.Post : HttpMethod.Get, url ) )
                {
                    if( post_data != null )
                        request.Content = new ByteArrayContent( post_data );
                    foreach( KeyValuePair<string, string> header in headers )
                    {
                        if( string.Equals( header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase ) )
                        {
                            if( request.Content == null )
                                request.Content = new ByteArrayContent( new byte[ 0 ] );
                            request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse( header.Value );
                        }
                        else if( !request.Headers.TryAddWithoutValidation( header.Key, header.Value ) && request.Content != null )
                        {
                            request.Content.Headers.TryAddWithoutValidation( header.Key, header.Value );
                        }
                    }
                    using( HttpResponseMessage response = await m_Client.SendAsync( request ).ConfigureAwait( false ) )
                    {
                        text = await response.Content.ReadAsStringAsync().ConfigureAwait( false );
                        if( !response.IsSuccessStatusCode )
                            error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch( Exception exception )
            {
                error = exception.Message;
            }
            lock( m_Lock )
            {
                m_Text = text;
                m_Error = error;
                m_IsDone = true;
            }
        }

        public bool isDone
        {
            get { lock( m_Lock ) return m_IsDone; }
        }

        // Null on a 2xx answer (and while waiting), else what went wrong.
        public string error
        {
            get { lock( m_Lock ) return m_Error; }
        }

        // The answer's body; empty while waiting.
        public string text
        {
            get { lock( m_Lock ) return m_Text ?? ""; }
        }

        // The request's own task frees its message when it ends, so a finished request holds
        // nothing more to free.
        public void Dispose()
        {
        }
    }
}
