// Test helper: a fresh engine per test, with its own save folder, and the game's own start.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestScene : IDisposable
{
	protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected TestScene()
	{
		EngineHost.Reset(SaveDir);
	}

	/// Boots the game as the host does: build index 0, then lets it run.
	protected void Boot(float seconds = 3f)
	{
		SceneManager.LoadScene(0);
		EngineHost.Wait(seconds);
	}

	public virtual void Dispose()
	{
		EngineHost.Reset(SaveDir);
		try { Directory.Delete(SaveDir, true); } catch (IOException) { }
	}
}
