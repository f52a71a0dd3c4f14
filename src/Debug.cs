/*
 * Defines a global-namespace Debug whose static methods pass each message, and any context object,
 * straight to UnityEngine.Debug. LogRini logs the same way as Log(object).
 */
using UnityEngine;

/// <summary>
/// Global Debug: forwards every log to the engine's Debug.
/// </summary>
public class Debug
{
	public Debug()
	{
	}

	public static void LogRini( object message )
	{
		// This is fully qualified because an unqualified Debug here resolves to this class and
		// would call itself.
		UnityEngine.Debug.Log( message );
	}

	public static void Log( object message )
	{
		UnityEngine.Debug.Log( message );
	}

	public static void Log( object message, Object context )
	{
		UnityEngine.Debug.Log( message, context );
	}

	public static void LogError( object message )
	{
		UnityEngine.Debug.LogError( message );
	}

	public static void LogError( object message, Object context )
	{
		UnityEngine.Debug.LogError( message, context );
	}

	public static void LogWarning( object message )
	{
		UnityEngine.Debug.LogWarning( message );
	}

	public static void LogWarning( object message, Object context )
	{
		UnityEngine.Debug.LogWarning( message, context );
	}
}
