// The start: does what Unity does when the game launches, and no more. It sets the save folder
// (--data <folder>), the server stand-ins' folder (--server <folder>) and the random seed (--seed <n>),
// builds build-index 0 (the init scene), steps frames and passes typed lines to the engine as the
// player's input:
//   send <object path> <message> [argument]   a tap on a button wired to that message
//   key <KeyCode>                             a key press (Escape is the back key)
//   wait <seconds>                            let the game run
//   quit                                      leave the game (paused, then quit)
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameSave");
		string server = null, seed = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--server") server = args[i + 1];
			else if (args[i] == "--seed") seed = args[i + 1];
		}
		// Unity loads the game's script assembly before the first scene.
		System.Reflection.Assembly.Load("Game");
		EngineHost.Reset(data, server);
		if (seed != null)
			UnityEngine.Random.InitState(int.Parse(seed));
		SceneManager.LoadScene(0);
		EngineHost.Wait(3f);
		string line, scene = null;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			switch (words[0])
			{
				case "send":
					if (words.Length < 3)
						Console.WriteLine("usage: send <object path> <message> [argument]");
					else
						EngineHost.Send(words[1], words[2], words.Length > 3 ? words[3] : null);
					EngineHost.Wait(0.5f);
					break;
				case "key":
					KeyCode key;
					if (words.Length > 1 && Enum.TryParse(words[1], true, out key))
						EngineHost.PressKey(key);
					else
						Console.WriteLine("usage: key <KeyCode>");
					EngineHost.Wait(0.5f);
					break;
				case "wait":
					float seconds;
					EngineHost.Wait(words.Length > 1 && float.TryParse(words[1], System.Globalization.NumberStyles.Float,
						System.Globalization.CultureInfo.InvariantCulture, out seconds) ? seconds : 1f);
					break;
				case "quit":
					Quit();
					return 0;
				default:
					Console.WriteLine("commands: send <object path> <message> [argument] | key <KeyCode> | wait <seconds> | quit");
					break;
			}
			if (scene != SceneManager.GetActiveScene().name)
				Console.WriteLine("scene: " + (scene = SceneManager.GetActiveScene().name));
		}
		Quit();
		return 0;
	}

	// A phone leaves the game paused before it ends it.
	static void Quit()
	{
		EngineHost.Pause(true);
		EngineHost.Quit();
	}
}
