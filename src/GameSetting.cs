using UnityEngine;

/// <summary>
/// The player's settings: music, sound effects, notifications and analytics. Each one is kept in
/// PlayerPrefs as it is set, so it holds at the next start; all are on until the player turns
/// them off.
/// </summary>
public class GameSetting
{
	private const string MUSIC_KEY = "SETTING_MUSIC";
	private const string SOUND_KEY = "SETTING_SOUND";
	private const string PUSH_KEY = "SETTING_PUSH";
	private const string TRACK_KEY = "SETTING_TRACK";

	private static GameSetting instance;

	public static GameSetting Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameSetting();
			}
			return instance;
		}
	}

	public bool MusicEnable
	{
		get { return Get(MUSIC_KEY); }
		set { Set(MUSIC_KEY, value); }
	}

	public bool SoundEnable
	{
		get { return Get(SOUND_KEY); }
		set { Set(SOUND_KEY, value); }
	}

	/// <summary>
	/// Whether local notifications may be scheduled when the game goes to the background.
	/// </summary>
	public bool AllowPush
	{
		get { return Get(PUSH_KEY); }
		set { Set(PUSH_KEY, value); }
	}

	/// <summary>
	/// Whether analytics events are sent.
	/// </summary>
	public bool AllowTrack
	{
		get { return Get(TRACK_KEY); }
		set { Set(TRACK_KEY, value); }
	}

	private static bool Get(string key)
	{
		return PlayerPrefs.GetInt(key, 1) == 1;
	}

	private static void Set(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}
}
