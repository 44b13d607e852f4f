using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The loading screen between scenes. It shows itself, counts its progress up to the given
/// percent, switches to the next scene, then counts on to 100 and hides; progressText shows the
/// percent. It is kept across scene loads, so it must sit on a root object.
/// </summary>
public class NewLoadingScreenBehaviour : Singleton<NewLoadingScreenBehaviour>
{
	public GameObject screen;
	public Text progressText;
	/// <summary>
	/// Shown while the garden loads after a baking level with rewards; a tap closes it.
	/// </summary>
	public GameObject bakingTutorial;
	/// <summary>
	/// Share of the bar filled per second.
	/// </summary>
	public float fillSpeed = 1f;

	private float progress;
	private Coroutine loading;

	protected override void Awake()
	{
		base.Awake();
		if (_instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		Show(false, false);
	}

	/// <summary>
	/// percent is how full the bar is when the scene switches: 0 switches at once.
	/// </summary>
	public void LoadScene(string sceneName, int percent)
	{
		StartLoading(sceneName, percent, false);
	}

	public void LoadSceneWithTutorialForBackingMode(string sceneName)
	{
		StartLoading(sceneName, 65, true);
	}

	/// <summary>
	/// Switches at once, so the current scene is gone before the bar starts; the bar then fills
	/// while the next scene starts.
	/// </summary>
	public void LoadAndDestroyScene(string sceneName)
	{
		StartLoading(sceneName, 0, false);
	}

	private void StartLoading(string sceneName, int percent, bool withTutorial)
	{
		if (loading != null)
		{
			StopCoroutine(loading);
		}
		loading = StartCoroutine(LoadProcess(sceneName, Mathf.Clamp01(percent / 100f), withTutorial));
	}

	private IEnumerator LoadProcess(string sceneName, float switchAt, bool withTutorial)
	{
		Show(true, withTutorial);
		SetProgress(0f);
		yield return Fill(switchAt);
		SceneManager.LoadScene(sceneName);
		// The new scene's objects wake up and start during the next frame.
		yield return null;
		yield return Fill(1f);
		if (withTutorial && bakingTutorial != null)
		{
			while (!Input.GetMouseButtonDown(0))
			{
				yield return null;
			}
		}
		Show(false, false);
		loading = null;
	}

	/// <summary>
	/// Fills on unscaled time, so a paused game still loads.
	/// </summary>
	private IEnumerator Fill(float target)
	{
		while (progress < target)
		{
			SetProgress(Mathf.MoveTowards(progress, target, fillSpeed * Time.unscaledDeltaTime));
			yield return null;
		}
	}

	private void SetProgress(float value)
	{
		progress = value;
		if (progressText != null)
		{
			progressText.text = Mathf.FloorToInt(value * 100f) + "%";
		}
	}

	private void Show(bool show, bool withTutorial)
	{
		if (screen != null)
		{
			screen.SetActive(show);
		}
		if (bakingTutorial != null)
		{
			bakingTutorial.SetActive(show && withTutorial);
		}
	}
}
