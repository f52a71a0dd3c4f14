using System.IO;
using System.Reflection;

/// <summary>
/// When and which build of the scripts this is, read from the built assembly.
/// </summary>
public static class BuildNumber
{
    public static string GetScriptBuildDateTime()
    {
        return PelvivioMetrics.DateTimeToServerString( File.GetLastWriteTimeUtc( typeof( BuildNumber ).Assembly.Location ) );
    }

    public static string GetBuildVersion()
    {
        return typeof( BuildNumber ).Assembly.GetName().Version.ToString();
    }
}
