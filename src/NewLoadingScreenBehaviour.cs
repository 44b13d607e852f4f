using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading between scenes: its progress counts up to the given percent, then the next scene is
/// loaded. No screen is drawn here; only the wait is kept.
/// </summary>
public class NewLoadingScreenBehaviour : Singleton<NewLoadingScreenBehaviour>
{
	// Share of the progress filled per second.
	private const float FILL_SPEED = 1f;

	private float progress;
	private Coroutine loading;

	/// <summary>
	/// percent is how far the progress is when the scene switches: 0 switches at once. A load
	/// still waiting is replaced.
	/// </summary>
	public void LoadScene(string sceneName, int percent)
	{
		if (loading != null)
		{
			StopCoroutine(loading);
		}
		loading = StartCoroutine(LoadProcess(sceneName, Mathf.Clamp01(percent / 100f)));
	}

	/// <summary>
	/// Switches at once, so the current scene is gone before the next one starts.
	/// </summary>
	public void LoadAndDestroyScene(string sceneName)
	{
		LoadScene(sceneName, 0);
	}

	private IEnumerator LoadProcess(string sceneName, float switchAt)
	{
		progress = 0f;
		yield return Fill(switchAt);
		loading = null;
		SceneManager.LoadScene(sceneName);
	}

	/// <summary>
	/// Fills on unscaled time, so a paused game still loads.
	/// </summary>
	private IEnumerator Fill(float target)
	{
		while (progress < target)
		{
			progress = Mathf.MoveTowards(progress, target, FILL_SPEED * Time.unscaledDeltaTime);
			yield return null;
		}
	}
}
