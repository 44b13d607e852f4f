using System;
using UnityEngine;

/// <summary>
/// Opens the player's mail app with a feedback mail to the support address, carrying what support
/// needs to find the player and the device.
/// </summary>
public class MailHelper
{
	private const string SUPPORT_EMAIL = "support@sample-site.example";

	public static void SendMailFeedback()
	{
		string subject = "Feedback " + Version.strVersionNumber;
		string body = "\n\n\n----------\n"
			+ "User ID: " + Singleton<AnalyticManager>.Instance.ReturnUserID() + "\n"
			+ "Version: " + Version.strVersionNumber + "\n"
			+ "Device: " + SystemInfo.deviceModel + "\n"
			+ "OS: " + SystemInfo.operatingSystem + "\n";
		Application.OpenURL("mailto:" + SUPPORT_EMAIL + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
	}
}
