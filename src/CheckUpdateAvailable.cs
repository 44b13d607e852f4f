using UnityEngine;

/// <summary>
/// Shows an announcement that came from analytics: a new version, a link, or a plain message.
/// </summary>
public class CheckUpdateAvailable : Singleton<CheckUpdateAvailable>
{
	/// <summary>
	/// For "GAMEUPDATE" and "URL" the OK button opens the url; any other type only closes.
	/// </summary>
	public void ShowUpdatePopUp(string heading, string message, string announcementType, string url)
	{
		AppManager.ShowForceUpdate(heading, message, announcementType, delegate
		{
			if (!string.IsNullOrEmpty(url))
			{
				Application.OpenURL(url);
			}
		});
	}
}
