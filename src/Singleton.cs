using UnityEngine;

/// <summary>
/// Base of the app-wide services (SoundController, GameText, FontManager, the loading screen...).
/// Instance is the one in the loaded scenes, or, when there is none, a new object carrying it that
/// is kept across scene loads.
/// </summary>
public class Singleton<T> : MonoSingleton<T> where T : MonoBehaviour
{
	public new static T Instance
	{
		get
		{
			if (MonoSingleton<T>.Instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				// AddComponent runs Awake, which already sets _instance.
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}
}
