using UnityEngine;

/// <summary>
/// Base of the app-wide services (SoundController, GameText, FontManager, the loading screen...).
/// Instance is the one in the loaded scenes, or, when there is none, a new object carrying it that
/// is kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Object.FindObjectOfType<T>();
				if (_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					// AddComponent runs Awake, which already sets _instance.
					_instance = go.AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// The first one to wake up is the instance; a later copy leaves it in place.
	/// </summary>
	protected virtual void Awake()
	{
		if (_instance == null)
		{
			_instance = this as T;
		}
	}

	protected virtual void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
