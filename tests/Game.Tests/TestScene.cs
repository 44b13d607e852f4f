// Test helper: a fresh engine per test over an emptied save folder, and the game's own start.
// The save folder is one per test run: the game keeps the phone's files folder once it has asked for it.
using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestScene : IDisposable
{
	protected static readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	protected TestScene()
	{
		if (Directory.Exists(SaveDir))
			Directory.Delete(SaveDir, true);
		EngineHost.Reset(SaveDir);
		UnityEngine.Random.InitState(1);
	}

	/// Boots the game as the host does: build index 0, then lets it run. The game's static mission state
	/// and its GameModel start empty, as at a fresh start of the app.
	protected void Boot(float seconds = 3f)
	{
		MissionValue.IsFirstTimePlayGame = false;
		MissionValue.currentMission.Clear();
		MissionValue.currentMisionActive.Clear();
		MissionValue.waitingForClaim.Clear();
		MissionValue.currentSpecialMission.Clear();
		MissionValue.currentSpecialMissionActive.Clear();
		MissionValue.waitingForSpecialClaim.Clear();
		GameConsts.NumberOfMissionFinish = 0;
		GameConsts.WaitingForClaim = false;
		GameConsts.IsBoardMissionActive = false;
		typeof(GameModel).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		SceneManager.LoadScene(0);
		EngineHost.Wait(seconds);
	}

	/// A new run of the game over the same save folder.
	protected void Restart()
	{
		EngineHost.Reset(SaveDir);
		Boot();
	}

	/// A new run over the same save as a player past the first-run tutorial (language chosen), with no daily reward due.
	protected void RestartAsReturningPlayer()
	{
		PlayerData.Current.HaveShowFirstTimesSimulationTutorial = true;
		PlayerData.Current.HaveSelectLanguage = true;
		PlayerData.Current.DailyRewardTime = GameUtils.getCurrentTimeSecondLocalTime() + 86400;
		PlayerData.Save();
		Restart();
	}

	/// The player taps the control at that path.
	protected static void Tap(string path)
	{
		EngineHost.Tap(EngineHost.Find(path));
	}

	/// The backend database the game wrote: database.json in the server folder (empty when nothing was written).
	protected static JObject Database()
	{
		string file = Path.Combine(EngineHost.ServerFolder, "database.json");
		return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
	}

	public virtual void Dispose()
	{
		EngineHost.Reset(SaveDir);
	}
}
