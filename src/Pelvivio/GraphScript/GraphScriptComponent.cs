/*
 * Drives a graph script Processor from the Unity lifecycle and feeds messages sent to this object
 * into it. Initialise builds a fresh Processor from the template and fills its external variables.
 * It then registers one handler for each message of each start node pair and records every
 * registration, so that Release can undo exactly those. When a message arrives, its arguments are
 * copied into external variables before the start node fires. Update ticks the processor every
 * frame, and OnDestroy releases everything.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pelvivio.GraphScript
{
    /// <summary>
    /// Runs a graph on its object: initialised on Start unless something did it first, ticked every
    /// Update, released on OnDestroy. Messages named in StartNodeToMessagesPairs fire start nodes.
    /// </summary>
    public class GraphScriptComponent : MonoBehaviour
    {
        [System.Serializable]
        public class StartNodeToMessagesPair
        {
            public string StartNode;
            public string[] Messages = new string[0];
        }

        public GraphTemplate GraphScript;
        public bool ManualUpdate;
        public Processor.ExternalVariable[] ExternalVariables = new Processor.ExternalVariable[0];
        public StartNodeToMessagesPair[] StartNodeToMessagesPairs = new StartNodeToMessagesPair[0];

        Processor m_Processor;
        /// <summary>
        /// Each namespaced message is kept with the exact delegate registered for it. The same
        /// delegate instance is handed back to DeRegisterMessage, which is why the lambdas are
        /// stored rather than built again.
        /// </summary>
        readonly List<KeyValuePair<string, Messaging.MessageHandler>> m_Registrations = new List<KeyValuePair<string, Messaging.MessageHandler>>();

        // ------------------------------
        public void Initialise()
        {
            // Calling Initialise again first tears down the previous processor and its
            // registrations, so no handler is ever registered twice. With no GraphScript, the
            // component is left empty.
            Release();
            if( GraphScript == null )
                return;

            m_Processor = new Processor( GraphScript.name, gameObject, GraphScript );
            m_Processor.Reset();
            m_Processor.PopulateExternalVariables( ExternalVariables );

            foreach( StartNodeToMessagesPair pair in StartNodeToMessagesPairs )
            {
                // The node name is copied into a local, so each handler keeps the name the pair
                // had at registration, even if the pair is edited afterwards.
                string start_node = pair.StartNode;
                foreach( string message in pair.Messages )
                {
                    string namespaced = Messaging.CreateNamespacedMessage( gameObject, message );
                    Messaging.MessageHandler handler = ( args ) => OnMessage( start_node, args );
                    Messaging.RegisterMessage( namespaced, handler );
                    m_Registrations.Add( new KeyValuePair<string, Messaging.MessageHandler>( namespaced, handler ) );
                }
            }
        }

        // The message's arguments go into the external variables of the same names.
        void OnMessage( string start_node, Dictionary<string, Messaging.MessageData> args )
        {
            if( args != null )
            {
                var variables = new List<Processor.ExternalVariable>();
                foreach( KeyValuePair<string, Messaging.MessageData> arg in args )
                    variables.Add( new Processor.ExternalVariable( arg.Key, arg.Value.Object ) );
                // The arguments are pushed before FireStart, so the graph can read them when the
                // start node runs. With null args, the external variables keep whatever values
                // they last had.
                m_Processor.PopulateExternalVariables( variables.ToArray() );
            }
            m_Processor.FireStart( start_node );
        }

        void Release()
        {
            foreach( KeyValuePair<string, Messaging.MessageHandler> registration in m_Registrations )
                Messaging.DeRegisterMessage( registration.Key, registration.Value );
            m_Registrations.Clear();

            if( m_Processor != null )
                m_Processor.OnDestroy();
            m_Processor = null;
        }

        // ------------------------------
        void Start()
        {
            // Skips setup when Initialise already ran, for example when another script called it
            // before this Start; setup is not redone and existing registrations are kept.
            if( m_Processor == null && GraphScript != null )
                Initialise();
        }

        void Update()
        {
            // m_Processor is null when there was no GraphScript, or after Release.
            if( m_Processor != null )
                m_Processor.Tick();
        }

        void OnDestroy()
        {
            Release();
        }
    }
}
