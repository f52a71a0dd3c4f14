using UnityEngine;

public class PelvivioPlatform
{
	public const string Platform_Amazon = "AMAZON";
	public const string Platform_Android = "ANDROID";
	public const string Platform_IOS = "IOS";
	public const string Platform_Editor = "UNITY_EDITOR";

	// Used by the automated builds to set the reported platform
	const string AUTOBUILDER_PLATFORM = Platform_Android;

	public static string GetPlatform()
	{
		return AUTOBUILDER_PLATFORM;
	}
}
