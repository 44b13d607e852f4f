using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action later on the game clock. The waits run as coroutines on one hidden object kept
/// across scene loads.
/// </summary>
public class Run : MonoBehaviour
{
	private static Run host;

	/// <summary>
	/// Calls action once, seconds of game time from now.
	/// </summary>
	public static void After(float seconds, Action action)
	{
		if (host == null)
		{
			GameObject go = new GameObject("Run");
			DontDestroyOnLoad(go);
			host = go.AddComponent<Run>();
		}
		host.StartCoroutine(AfterProcess(seconds, action));
	}

	private static IEnumerator AfterProcess(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		AppManager.SafeCall(action);
	}
}
