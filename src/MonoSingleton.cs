using UnityEngine;

/// <summary>
/// Base of the scene-bound managers (AppManager, GameInstanceBehaviour, SimulationInstanceBehaviour,
/// EffectPool...). Instance is the live one in the loaded scenes, or null when the scene has none:
/// callers test it against null, so nothing is created here.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Object.FindObjectOfType<T>();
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
