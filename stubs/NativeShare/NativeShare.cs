// Stand-in for the NativeShare plugin: there is no device, so a share only records what it was asked, and no other app is installed unless a test adds its package to InstalledPackages.
using System.Collections.Generic;

public class NativeShare
{
	/// <summary>Every share that was asked for, in order.</summary>
	public static readonly List<NativeShare> Shared = new List<NativeShare>();
	/// <summary>The Android packages taken as installed. Empty by default.</summary>
	public static readonly List<string> InstalledPackages = new List<string>();

	public string Subject { get; private set; }
	public string Text { get; private set; }
	public readonly List<string> Files = new List<string>();
	public readonly List<string> Targets = new List<string>();

	public static bool TargetExists(string androidPackageName, string androidClassName = null)
	{
		return InstalledPackages.Contains(androidPackageName);
	}

	public NativeShare AddFile(string filePath, string mime = null)
	{
		Files.Add(filePath);
		return this;
	}

	public NativeShare SetSubject(string subject)
	{
		Subject = subject;
		return this;
	}

	public NativeShare SetText(string text)
	{
		Text = text;
		return this;
	}

	public NativeShare AddTarget(string androidPackageName, string androidClassName = null)
	{
		Targets.Add(androidPackageName);
		return this;
	}

	public void Share()
	{
		Shared.Add(this);
		UnityEngine.Debug.Log("Share: " + Subject + " / " + Text + " [" + string.Join(", ", Files) + "] to [" + string.Join(", ", Targets) + "]");
	}
}
