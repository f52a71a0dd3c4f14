using UnityEngine;

/// <summary>
/// Global Debug whose every method has an empty body, so calls through it produce no output.
/// </summary>
public class Debug
{
	public Debug()
	{
	}

	public static void LogRini( object message )
	{
	}

	public static void Log( object message )
	{
	}

	public static void Log( object message, Object context )
	{
	}

	public static void LogError( object message )
	{
	}

	public static void LogError( object message, Object context )
	{
	}

	public static void LogWarning( object message )
	{
	}

	public static void LogWarning( object message, Object context )
	{
	}
}
