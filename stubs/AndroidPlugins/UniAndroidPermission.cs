// Stand-in for the UniAndroidPermission plugin: there is no device, so no permission is granted unless a test adds it to Granted.
using System.Collections.Generic;
using UnityEngine;

public enum AndroidPermission
{
	WRITE_EXTERNAL_STORAGE
}

public class UniAndroidPermission : MonoBehaviour
{
	/// <summary>The permissions taken as granted. Empty by default.</summary>
	public static readonly List<AndroidPermission> Granted = new List<AndroidPermission>();

	public static bool IsPermitted(AndroidPermission permission)
	{
		return Granted.Contains(permission);
	}
}
