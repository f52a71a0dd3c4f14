using UnityEngine;
using System.Diagnostics;

namespace Pelvivio
{
	//PLEASE NOTE: You should not use the ConditionalAttribute on methods with return values.
	//So ensure success criteria depending on asserts are somewhere else
	public class Debug
	{
		/// <summary>
		/// Forwards to the global Debug, which hands each log on to the engine.
		/// </summary>
		public Debug()
		{}

		// -------
		[Conditional("PELVIVIO_DEBUG")]
		public static void Assert( bool comparison, string message = "assertion failed", params object[] string_arguments )
		{
			if(!comparison)
			{
				// Placeholders in message are filled from string_arguments, so a literal brace
				// must be doubled.
				LogError(string.Format(message,string_arguments));
			}
		}

		// ------------------------------
		public static void LogError( object message, Object context )
		{
			// global:: is needed because this class hides the outer Debug of the same name.
			global::Debug.LogError( message, context );
		}

		// -------
		public static void LogError( object message )
		{
			global::Debug.LogError( message );
		}

		// ------------------------------
		public static void LogWarning( object message, Object context )
		{
			global::Debug.LogWarning( message, context );
		}

		// -------
		public static void LogWarning( object message )
		{
			global::Debug.LogWarning( message );
		}

		public static void Log( object message, Object context )
		{
			global::Debug.Log( message, context );
		}
		
		public static void Log( object message )
		{
			global::Debug.Log( message );
		}

	}
}
