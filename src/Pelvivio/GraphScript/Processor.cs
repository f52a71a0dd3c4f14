using UnityEngine;
using System.Collections.Generic;
using Pelvivio.GraphScript.Nodes;

namespace Pelvivio.GraphScript
{
    /// <summary>
    /// Runs one graph for one owner: the cached graph instance plus this owner's context.
    /// </summary>
    public class Processor
    {
        /// <summary>
        /// A value put into, or read from, the graph's external variable of the same name.
        /// </summary>
        [System.Serializable]
        public class ExternalVariable
        {
            public string Name;
            object m_Value;

            public ExternalVariable( string name, object value )
            {
                Name = name;
                m_Value = value;
            }

            public object GetValue()
            {
                return m_Value;
            }

            public void SetValue( object value )
            {
                m_Value = value;
            }
        }

        readonly GraphInstance m_Graph;
        readonly GameObject m_Owner;
        GraphInstance.Context m_Context;

        /// <summary>
        /// With no template given, the graph is loaded from Resources by its name.
        /// </summary>
        public Processor( string graph_name, GameObject owner, GraphTemplate graph_template )
        {
            m_Graph = GraphInstance.AcquireGraph( graph_name, graph_template );
            m_Owner = owner;
        }

        // A fresh context: default data, Main opened.
        public void Reset()
        {
            m_Context = new GraphInstance.Context( m_Graph, m_Owner );
        }

        /// <summary>
        /// Ticks the nodes open now; a node that goes on opens itself again for the next tick.
        /// </summary>
        public void Tick()
        {
            m_Context.ReturnNodesFired.Clear();
            m_Context.OutputNodesFired.Clear();

            List<Node> open_nodes = m_Context.OpenNodes;
            m_Context.OpenNodes = new List<Node>();
            foreach( Node node in open_nodes )
                node.Tick( m_Context );
        }

        // Opens the named start node for the next tick.
        public void FireStart( string start_name )
        {
            Node start_node;
            if( m_Graph.StartNodes.TryGetValue( GraphTemplate.MakeCSharpName( start_name ), out start_node ) )
                m_Context.OpenNodes.Add( start_node );
            else
                Debug.LogWarning( string.Format( "{0} has no start node '{1}'.", m_Graph, start_name ) );
        }

        public ExternalVariable[] CollectExternalVariables()
        {
            var variables = new List<ExternalVariable>();
            foreach( KeyValuePair<string, Variable> pair in m_Graph.ExternalVariables )
                variables.Add( new ExternalVariable( pair.Key, pair.Value.GetValue( m_Context ) ) );
            return variables.ToArray();
        }

        // Names the graph does not hold are left out.
        public void PopulateExternalVariables( ExternalVariable[] variables )
        {
            foreach( ExternalVariable variable in variables )
            {
                Variable graph_variable;
                if( m_Graph.ExternalVariables.TryGetValue( variable.Name, out graph_variable ) )
                    graph_variable.SetValue( m_Context, variable.GetValue() );
            }
        }

        public List<int> ReturnNodesFired
        {
            get { return m_Context.ReturnNodesFired; }
        }

        public List<int> OutputNodesFired
        {
            get { return m_Context.OutputNodesFired; }
        }

        public void OnDestroy()
        {
            GraphInstance.ReleaseGraph( m_Graph, m_Context );
        }
    }
}
