using System;
using UnityEngine;

/// <summary>
/// Reports achievement progress, in percent, to the platform's achievements. The platform answers
/// false when the player is not signed in to it.
/// </summary>
public class AchievementController : Singleton<AchievementController>
{
	private const string COLLECTED_MEOW_KEY = "ACHIEVEMENT_COLLECTED_MEOW";

	/// <summary>
	/// progress is in percent and is kept within 0 to 100.
	/// </summary>
	public void UnlockAchievement(Achievement achievement, float progress, Action<bool> callback)
	{
		Social.ReportProgress(achievement.ToString(), Mathf.Clamp(progress, 0f, 100f), (bool result) =>
		{
			AppManager.SafeCall(callback, result);
		});
	}

	/// <summary>
	/// One more cat collected; the target is the number of cats in the data.
	/// </summary>
	public void SetCollectMeowEvent()
	{
		int collected = PlayerPrefs.GetInt(COLLECTED_MEOW_KEY, 0) + 1;
		PlayerPrefs.SetInt(COLLECTED_MEOW_KEY, collected);
		PlayerPrefs.Save();
		UnlockAchievement(Achievement.MEOW_COLLECTOR, Percent(collected, GameModel.Instance.allCats.Length), null);
	}

	public void CheckAchievementInSimulation()
	{
		UnlockAchievement(Achievement.MEOW_COLLECTOR, Percent(PlayerPrefs.GetInt(COLLECTED_MEOW_KEY, 0), GameModel.Instance.allCats.Length), null);
		UnlockAchievement(Achievement.TOP_LEVEL, Percent(PlayerData.Current.Level, GameConsts.MAX_LEVEL), null);
	}

	public void CheckAchievemtInGame()
	{
		UnlockAchievement(Achievement.PUZZLE_SOLVER, Percent(PlayerData.Current.TotalWins, GameModel.Instance.MapCount), null);
	}

	private static float Percent(int count, int target)
	{
		return 100f * count / target;
	}
}
