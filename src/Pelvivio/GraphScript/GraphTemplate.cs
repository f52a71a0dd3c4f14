using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Pelvivio.GraphScript
{
    /// <summary>
    /// The asset a graph is built from: its nodes by id, each with its data fields and the links of
    /// its output and variable connections. Public fields, so the asset loads straight from JSON.
    /// </summary>
    public class GraphTemplate : ScriptableObject
    {
        public NodeDescriptionList NodeDescriptions = new NodeDescriptionList();

        // -------
        public class NodeDescriptionList : List<NodeDescription>
        {
        }

        public class NodeDescription
        {
            public string Name;
            public List<DataFieldDescription> DataFields = new List<DataFieldDescription>();
            public List<ConnectionDescription> OutputConnections = new List<ConnectionDescription>();
            public List<ConnectionDescription> VariableConnections = new List<ConnectionDescription>();
        }

        public class DataFieldDescription
        {
            public string Name;
            public string Type;
            public string Value;
        }

        public class ConnectionDescription
        {
            public string Name;
            public List<LinkDescription> Links = new List<LinkDescription>();

            public int Count
            {
                get { return Links.Count; }
            }

            public LinkDescription this[ int index ]
            {
                get { return Links[ index ]; }
            }
        }

        public class LinkDescription
        {
            public int ToNodeId;
            public string ToInputName;
        }

        // -------
        /// <summary>
        /// Makes a name usable as a C# identifier: letters, digits and '_' stay, anything else
        /// becomes '_', and a leading digit gets a '_' before it. For example "on hit" gives "on_hit".
        /// </summary>
        public static string MakeCSharpName( string name )
        {
            var builder = new StringBuilder( name.Length + 1 );
            foreach( char c in name )
                builder.Append( char.IsLetterOrDigit( c ) || c == '_' ? c : '_' );
            if( builder.Length == 0 || char.IsDigit( builder[ 0 ] ) )
                builder.Insert( 0, '_' );
            return builder.ToString();
        }
    }
}
