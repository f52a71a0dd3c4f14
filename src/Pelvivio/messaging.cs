using System;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;

namespace Pelvivio
{
	public class Messaging
	{
		// Data
		// --------------------------------
		public struct MessageData
		{
			private object _data;
		
			// Constructor
			// -----------
			public MessageData( object data )
			{
				_data = data;
			}
		
			// -------
			public bool Bool {get{return (bool)_data;}}
			/// <summary>
			/// Each accessor casts directly, so reading with the wrong type throws
			/// InvalidCastException.
			/// </summary>
			public int Int {get{return (int)_data;}}
			public float Float {get{return (float)_data;}}
			public string String {get{return (string)_data;}}
			public object Object {get{return _data;}}
			
		}
		
		// ------
		public delegate void MessageHandler( Dictionary<string, MessageData> args );
		/// <summary>
		/// Static and shared by everyone, so handlers stay registered until removed explicitly.
		/// </summary>
		private static Dictionary<string, List<MessageHandler>> _messageHandlers = new Dictionary<string, List<MessageHandler>>();

		// Utils
		// -----
		public static string CreateNamespacedMessage( GameObject local_game_object, string namespaced_message )
		{
			// Only the prefixes local::, parent:: and grandparent:: are rewritten into "<instance
			// id>::rest"; anything else is returned unchanged.
			if( namespaced_message.Contains("::") )
			{
				if( namespaced_message.StartsWith("local::"))
				{
					//local:: is skipped by the fastest way possible 7 chars
					string message = string.Format("{0}::{1}",local_game_object.GetInstanceID(),namespaced_message.Substring(7));
					// For example, "local::Hit" on an object with id 42 becomes "42::Hit".
					return message;
				}
				else if( namespaced_message.StartsWith("parent::") )
				{
					//parent:: is skipped by the fastest way possible 8 chars
					GameObject parent = local_game_object.transform.parent.gameObject;
					// Throws if the object has no parent.
					string message = string.Format("{0}::{1}",parent.GetInstanceID(),namespaced_message.Substring(8));
					return message;
				}
				else if( namespaced_message.StartsWith("grandparent::") )
				{
					//grandparent:: is skipped by the fastest way possible 13 chars
					GameObject grandparent = local_game_object.transform.parent.parent.gameObject;
					// Needs two levels of parents.
					string message = string.Format("{0}::{1}",grandparent.GetInstanceID(),namespaced_message.Substring(13));
					return message;
				}

				global::Debug.LogWarning("Unrecognised namespace in message: " + namespaced_message );
			}

			return namespaced_message;
		}

		// Static Methods
		// --------------
		public static void RegisterMessage( string message, MessageHandler handler )
		{
			// The same handler may be added more than once and will then run once per
			// registration.
			if( !_messageHandlers.ContainsKey(message) )
			{
				_messageHandlers[message] = new List<MessageHandler>();
			}
			// Add the hanlder which is a function pointer. No need to clone.
			_messageHandlers[message].Add(handler);
		}
		// --------------
		public static bool IsRegistered( string message, MessageHandler handler )
		{
			bool ret = false;
			List<MessageHandler> handlers = null;
			if( _messageHandlers.TryGetValue(message,out handlers ) )
			{
				ret = handlers.Contains( handler );
			}
			return ret;
		}
		// --------------
		public static void DeRegisterMessage( string message, MessageHandler handler )
		{
			// Throws KeyNotFoundException if the message was never registered.
			_messageHandlers[message].Remove(handler);
		}
		
		// Invoke the handlers for this message with the given type.
		// ---------------------------
		public static void SendMessage( string message, Dictionary<string, MessageData> arguments )
		{
			// Invoke each stored handler with the data.
			if( _messageHandlers.ContainsKey(message))
			{
				// A copy is walked, so a handler may register or remove a handler for this same
				// message while running.
				foreach( MessageHandler handler in _messageHandlers[message].ToArray())
				{
					handler(arguments);
				}
			}
		}

		// When an object is specified, all it's properties are extracted as arguments!
		// ---------------------------
		public static void SendMessage( string message, object properties = null )
		{
			// With no properties the handlers receive null rather than an empty dictionary.
			Dictionary<string,MessageData> args = null;
			if( properties != null )
			{
				args = new Dictionary<string, MessageData>();
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(properties);
				foreach( PropertyDescriptor prop in props )
				{
					object value = prop.GetValue(properties);
					// Properties whose value is null are left out, so handlers must check for
					// missing keys.
					if( value != null )
					{
						args[prop.Name] = new MessageData(value);
					}
				}
			}
			// Now we call overloaded stuff
			SendMessage( message, args );
		}
	}
}
