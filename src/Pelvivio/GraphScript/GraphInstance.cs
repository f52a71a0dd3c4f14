using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Pelvivio.GraphScript.Nodes;

namespace Pelvivio.GraphScript
{
    // Contains the actual instances of nodes created from a GraphTemplate
    class GraphInstance
    {
        /// <summary>
        /// Set only when the template contains a Main node, otherwise null. The empty setters throw
        /// away any assignment.
        /// </summary>
        readonly Node m_Main;
        internal Node Main
        {
            get { return m_Main; }
            set {}
        }

        readonly Dictionary<string,Variable> m_ExternalVariables = new Dictionary<string,Variable>();
        internal Dictionary<string,Variable> ExternalVariables
        {
            get { return m_ExternalVariables; }
            set {}
        }
        
        /// <summary>
        /// Indexed by node id, which equals the node's position in the template.
        /// </summary>
        readonly Node[] m_NodeInstances;
        
        readonly Dictionary<string,Node> m_StartNodes = new Dictionary<string,Node>();
        internal Dictionary<string,Node> StartNodes
        {
            get { return m_StartNodes; }
            set {}
        }

        /// <summary>
        /// Starts at 1 for the first acquire and is raised on every later cache hit.
        /// </summary>
        int m_UseCount;

        GraphTemplate m_Template;

        // store resolved node data values, so we can reset to the original state
        readonly object[][] m_DefaultNodeDataValues;
        
        readonly string[][] m_DefaultNodeDataNames;
        
        public override string ToString()
        {
            return string.Format("GraphTemplate:[{0}]", m_Template.name );
        }
        
        /// <summary>
        /// Builds in three passes: nodes, then connections that index nodes by id, then default
        /// data values.
        /// </summary>
        GraphInstance( GraphTemplate graph_template )
        {
            m_Template = graph_template;
            GraphTemplate.NodeDescriptionList nodes = graph_template.NodeDescriptions;
            m_UseCount = 1;

            // Create all nodes
            m_NodeInstances = new Node[nodes.Count];
            for(int node_index = 0; node_index < nodes.Count; node_index++)
            {
                GraphTemplate.NodeDescription node_description = nodes[node_index];

                // Create the node
                // -- this will automatically resolve all inputs and outputs
                string type = "Pelvivio.GraphScript.Nodes."+node_description.Name;

                // Type.GetType finds only types in this assembly or mscorlib unless the name is
                // assembly-qualified.
                System.Type node_type = System.Type.GetType( type );
                if( node_type != null )
                {
                    Node node = (Node)Activator.CreateInstance(node_type);
                    // The id doubles as the index into the per-context data arrays.
                    node.Id = node_index;

                    // Handle the 2 special cases
                    if(node_type == typeof(Main) )
                    {
                        m_Main = node;
                    }
                    else if( node_type == typeof(Start) )
                    {
                        // Register this in the start list
                        m_StartNodes.Add( GraphTemplate.MakeCSharpName( node_description.DataFields[0].Value ), node);
                    }
                    m_NodeInstances[node_index] = node;
                }
                else if( node_description.OutputConnections.Count == 0 && node_description.Name.Contains("Variable") )
                {
                    Node node = new Variable();

                    node.Id = node_index;

                    // try and register the node as an external variable
                    if( node_description.Name.Contains("ExternalVariable") )
                    {
                        // Duplicate external variable names are logged, and the first one
                        // registered is kept.
                        if( m_ExternalVariables.ContainsKey( node_description.DataFields[0].Name ) )
                            Debug.LogError(string.Format("{0} already contains this External Variable: '{1}'.",
                                                         this,node_description.DataFields[0].Name));
                        else m_ExternalVariables.Add( node_description.DataFields[0].Name, (Variable)node );
                    }
                    m_NodeInstances[node_index] = node;
                }
                else
                {
                    throw new Exception(string.Format("GraphScript: Unable to find node definition for {0}.", node_description.Name));
                }
            }

            // Create all connections
            for(int node_index = 0; node_index < nodes.Count; node_index++)
            {
                GraphTemplate.NodeDescription node_description = nodes[node_index];
                Node node = m_NodeInstances[node_index];
                System.Type type = m_NodeInstances[node_index].GetType();

                // For all connections
                for(int conn_index = 0; conn_index < node_description.OutputConnections.Count; conn_index++)
                {
                    GraphTemplate.ConnectionDescription connection_description = node_description.OutputConnections[conn_index];

                    // Create array for connections
                    Node.Receiver[] receivers = new Node.Receiver[connection_description.Count];

                    // External graph? Setup differently
                    if( type == typeof(ExternalGraph) )
                    {
                        ExternalGraph eg = (ExternalGraph)node;
                        // External graphs store outputs by hashed connection name instead of by
                        // reflected field.
                        eg.m_Outputs.Add( Translators.Translate_hash(connection_description.Name), receivers );
                    }
                    else
                    {
                        // Member name ("m_Output_" + Connection-Name)
                        string member_name = "m_Output_"+connection_description.Name;

                        // Find the field
                        FieldInfo field = type.GetField( member_name, BindingFlags.Instance | BindingFlags.NonPublic );
                        if(field == null)
                        {
                            // Only logs; the connection is left off the node.
                            Debug.LogError(string.Format("Unable to find member {0} for node {1}.", member_name, node_description.Name));
                        }
                        else
                            // Assign the copy to the node
                            field.SetValue(node, receivers);
                    }
                    // For all links on this connection
                    for(int link_index = 0; link_index < connection_description.Count; link_index++)
                    {
                        GraphTemplate.LinkDescription link_description = connection_description[link_index];

                        // Every node already exists from the first pass, so forward links resolve
                        // too.
                        Node to_node = m_NodeInstances[link_description.ToNodeId];

                        // Connecting to an External graph?
                        if(to_node.GetType() == typeof(ExternalGraph))
                        {
                            ExternalGraph eg = (ExternalGraph)to_node;
                            // if we dont already know about this input
                            int foundInput = -1;
                            for( int i=0;i<eg.m_InputsRegistered;i++)
                            {
                                if( eg.m_InputNames[i]==link_description.ToInputName )
                                {
                                    foundInput = i;
                                    break;
                                }
                            }
                            if( foundInput == -1 ) // insert newly found input
                            {
                                // The input table has a fixed size; a new name past it throws.
                                if(eg.m_InputsRegistered == eg.m_InputNames.Length)
                                    throw new Exception( string.Format("Trying to create an External Graph with more than {0} connections.", eg.m_InputNames.Length) );
                                foundInput = eg.m_InputsRegistered;
                                eg.m_InputsRegistered++;
                                // Input names get slots in the order they are first seen.
                                eg.m_InputNames[foundInput] = link_description.ToInputName;
                            }
                            receivers[link_index] = eg.m_Inputs[foundInput];
                        }
                        else // normal connection
                        {
                            // Find input
                            string member_name_to = "Input_"+link_description.ToInputName;

                            // Binds the target's Input_<name> method as a Receiver. This throws if
                            // the method is missing or its signature differs.
                            Node.Receiver handler = (Node.Receiver)Delegate.CreateDelegate( typeof(Node.Receiver), to_node, member_name_to );
                            receivers[link_index] = handler;
                        }

                    }
                }

                // Create outputs for variables
                for(int conn_index = 0; conn_index < node_description.VariableConnections.Count; conn_index++)
                {
                    GraphTemplate.ConnectionDescription connection_description = node_description.VariableConnections[conn_index];

                    // Create array for connections
                    Variable[] receivers = new Variable[connection_description.Count];

                    // External graph? Setup differently
                    if(type == typeof(ExternalGraph))
                    {
                        ExternalGraph eg = (ExternalGraph)node;
                        eg.m_Variables.Add(connection_description.Name, receivers);
                    }
                    else
                    {
                        // Member name ("m_Variables_" + Connection-Name)
                        string member_name = "m_Variables_"+connection_description.Name;

                        // Find the field
                        FieldInfo field = type.GetField( member_name, BindingFlags.Instance | BindingFlags.NonPublic );
                        // A missing variable field is only warned about, and the receivers array
                        // is still filled but not attached.
                        if(field == null)
                        {
                            // We don't want an exception maybe? This is realistically only caused by watson graphs and such being out of date
                            // Which can happen all the time when the watsons are not yet fully implemented. We do need to warn though.
                            Debug.LogWarning(string.Format("Unable to find variable field {0} for node {1} - perhaps it has been removed from the code on purpose? {2}", member_name, type,m_Template.ToString()));
                        }
                        else
                         // Assign the copy to the node
                        field.SetValue(node, receivers);
                    }
                    // For all links on this connection
                    for(int link_index = 0; link_index < connection_description.Count; link_index++)
                    {
                        GraphTemplate.LinkDescription link_description = connection_description[link_index];

                        Node to_node = m_NodeInstances[link_description.ToNodeId];

                        // Throws InvalidCastException if a variable link points at a node that is
                        // not a Variable.
                        receivers[link_index] = (Variable)to_node;
                    }
                }
            }

            // Copy the default values into the node instance
            m_DefaultNodeDataValues = new object[nodes.Count][];
            m_DefaultNodeDataNames = new string[nodes.Count][];
            for(int node_index = 0; node_index < nodes.Count; node_index++)
            {
                GraphTemplate.NodeDescription node_description = nodes[node_index];
                m_DefaultNodeDataValues[node_index] = new object[node_description.DataFields.Count];
                m_DefaultNodeDataNames[node_index] = new string[node_description.DataFields.Count];
                for(int data_field_index = 0; data_field_index < node_description.DataFields.Count; data_field_index++)
                {
                    GraphTemplate.DataFieldDescription data_field = node_description.DataFields[data_field_index];

                    // Find translation method
                    MethodInfo method_base = typeof(Translators).GetMethod("Translate_"+data_field.Type, BindingFlags.Public | BindingFlags.Static);
                    if(method_base == null)
                    {
                        throw new Exception(string.Format("GraphScript: Unable to find Translator for type {0}.", data_field.Type));
                    }

                    // Execute translator
                    object data_value = method_base.Invoke(null, new object[] { data_field.Value });
                    string data_name = data_field.Name;

                    m_DefaultNodeDataValues[node_index][data_field_index] = data_value;
                    m_DefaultNodeDataNames[node_index][data_field_index] = data_name;
                }
            }
        }

        // Per-Instance context (so they dont share data)
        internal class Context
        {
            readonly GraphInstance m_GraphInstance;
            internal readonly GameObject OwnerGameObject;
            internal List<Node> OpenNodes = new List<Node>();

            // Instance variables
            object[][] m_NodeDataValues;

            // These lists are always empty outside of execution, we cache them here for speed coupled with a clear-on-execution-begin and finish
            internal List<int> ReturnNodesFired = new List<int>(); //<Return-Node-Id>
            internal List<int> OutputNodesFired = new List<int>();//<ConnectionDescription-Index>
            public object UserData;

            internal Context( GraphInstance graph, GameObject owner )
            {
                m_GraphInstance = graph;
                OwnerGameObject = owner;
                // Each owner gets its own shallow copy of the defaults, so replacing a value stays
                // local, but mutable objects inside remain shared.
                int count = m_GraphInstance.m_DefaultNodeDataValues.Length;
                m_NodeDataValues = new object[count][];
                for(int node_index = 0; node_index < count; node_index++)
                {
                    // Copy each object array
                    object[] values = graph.m_DefaultNodeDataValues[node_index];
                    int len = values.Length;
                    object[] array = new object[len];
                    System.Array.Copy(values,array,len);
                    m_NodeDataValues[node_index] = array;
                }

                // Open the main node!
                if(m_GraphInstance.Main != null)
                    OpenNodes.Add(m_GraphInstance.Main);
            }

            internal object[] GetNodeDataValues(Node node)
            {
                return m_NodeDataValues[node.Id];
            }

            internal object[] GetNodeDataDefaultValues(Node node)
            {
                return m_GraphInstance.m_DefaultNodeDataValues[node.Id];
            }

            internal string[] GetNodeDataNames(Node node)
            {
                return m_GraphInstance.m_DefaultNodeDataNames[node.Id];
            }

            public override string ToString()
            {
                return string.Format("GraphContext:[{0}]",m_GraphInstance.m_Template.name);
            }
        }

        /// <summary>
        /// Keyed by template name, so two templates with the same name share one instance.
        /// </summary>
        static Dictionary<string,GraphInstance> ms_CachedGraphs = new Dictionary<string, GraphInstance>();

        // Graph Instances loaded from templates are now automatically cached
        internal static GraphInstance AcquireGraph(string graph_template_name, GraphTemplate graph_template = null)
        {
            GraphInstance instance;
            // Outside play mode the cache is cleared, so editor changes are rebuilt on every
            // acquire.
            if( !UnityEngine.Application.isPlaying )
                ms_CachedGraphs.Clear();

            if( !ms_CachedGraphs.TryGetValue(graph_template_name, out instance ) )
            {
                // load from resources and cache
                if(null == graph_template)
                {
                    // Returns null if the resource is missing, and the constructor then throws on
                    // the null template.
                    graph_template = UnityEngine.Resources.Load( graph_template_name ,typeof(GraphTemplate)) as GraphTemplate;
                }
                instance = new GraphInstance(graph_template);
                Debug.Log(string.Format("Loading {0} to cache",instance));
                ms_CachedGraphs.Add(graph_template_name,instance);
            }
            else
            {
                instance.m_UseCount++;
            }
            return instance;
        }

        // Releases a graph and frees all related nodes and values
        // It's possible that we should not free caches (for use later)
        // However they are considered bare minimum instances of a prefab in nature
        internal static void ReleaseGraph(GraphInstance graph, Context graph_context)
        {
            // notify all nodes of the destruction
            foreach(Node node in graph.m_NodeInstances)
                node.OnDestroy(graph_context);

            graph.m_UseCount--;
            // Reaching zero does nothing here, so the instance stays cached and a later acquire
            // raises the count again.
            if(graph.m_UseCount == 0)
            {
                // it's possible that we should not destroy cached data from the template
                // because these can be used for header only stuff later
            }
        }
    }
}
