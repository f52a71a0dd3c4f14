/*
 * Sends a named message through Messaging, optionally prefixed with a namespace scope and carrying
 * the property variables as arguments, then fires sent. The message text comes from the connected
 * variable or the node's stored Message, and the scope from the stored Namespace. With receiving
 * objects connected, one message is namespaced to each object; otherwise a single message is
 * namespaced to the graph's owner object.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;
    using System.Collections.Generic;

    class SendMessage : Node
    {
        Node.Receiver[] m_Output_sent;
        Variable[] m_Variables_in_message;
        Variable[] m_Variables_in_properties;
        Variable[] m_Variables_in_receiving_objects;

        enum Fields
        {
            Message,
            Namespace,
        }
        /// <summary>
        /// Global is value 0 and adds no prefix; the other values prefix local::, parent:: or
        /// grandparent::.
        /// </summary>
        enum Namespace
        {
            Global,
            Local,
            Parent,
            Grandparent,
        }

        /// <summary>
        /// Keys each property by its variable's name in this context, so a repeated name keeps the
        /// last value; with no properties the result is null rather than an empty dictionary.
        /// </summary>
        private Dictionary<string, Messaging.MessageData> ConstructMessageArguments(GraphInstance.Context graph_context)
        {
            Dictionary<string, Messaging.MessageData> message_arguments = null;
            if (m_Variables_in_properties.Length > 0)
            {
                message_arguments = new Dictionary<string, Messaging.MessageData>();
                foreach (Variable variable in m_Variables_in_properties)
                {
                    var name = variable.GetName(graph_context);
                    object value = variable.GetValue(graph_context);
                    message_arguments[name] = new Messaging.MessageData(value);
                }
            }
            return message_arguments;
        }

        internal void Input_send(GraphInstance.Context graph_context)
        {
            string message = (string)(m_Variables_in_message.Length > 0 ?
                                      m_Variables_in_message[0].GetValue (graph_context) :
                                      graph_context.GetNodeDataValues(this)[ (int)Fields.Message ]);
            var message_arguments = ConstructMessageArguments (graph_context);
            var namespace_id = (int)graph_context.GetNodeDataValues (this)[ (int)Fields.Namespace ];

            // For example, message Hit with Namespace Parent becomes parent::Hit before
            // CreateNamespacedMessage sees it; unknown ids fall to default and the message is sent
            // without a prefix.
            switch (namespace_id)
            {
                case (int)Namespace.Local:
                    message = "local::" + message;
                    break;
                case (int)Namespace.Parent:
                    message = "parent::" + message;
                    break;
                case (int)Namespace.Grandparent:
                    message = "grandparent::" + message;
                    break;
                default:
                    break;
            }

            if (m_Variables_in_receiving_objects != null &&
                m_Variables_in_receiving_objects.Length > 0)
            {
                foreach (Variable recv in m_Variables_in_receiving_objects)
                {
                    // Null receivers and values that are not GameObjects are skipped without
                    // sending.
                    GameObject obj = recv.GetValue(graph_context) as GameObject;
                    if (obj != null)
                    {
                        string namespaced = Messaging.CreateNamespacedMessage(obj, message );
                        Debug.Log ( "Send namespaced message to " + obj.name + " : " + namespaced );
                        // Every receiver is sent the same arguments dictionary.
                        Messaging.SendMessage(namespaced, message_arguments );
                    }
                }
            }
            else
            {
                string namespaced = Messaging.CreateNamespacedMessage(graph_context.OwnerGameObject, message );
                Debug.Log ( "Send message: " +  namespaced );
                Messaging.SendMessage ( namespaced, message_arguments );
            }
            FireOutput(graph_context, m_Output_sent);
        }
    }
}
