using UnityEngine;

/// <summary>
/// The game's version as reported to analytics: the application's version string.
/// </summary>
public static class Version
{
	public static string strVersionNumber
	{
		get { return Application.version; }
	}
}
