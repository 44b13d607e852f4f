// The start: does what Unity does when the game launches, and no more. It sets the save folder
// (--data <folder>), the server stand-ins' folder (--server <folder>) and the random seed (--seed <n>),
// builds build-index 0 (the init scene), steps frames and passes typed lines to the engine as the
// player's input:
//   send <object path> <message> [argument]   a message that no control sends (the app coming back)
//   tap <object path> [seconds]               the finger presses the object (that long) and lifts
//   drag <object path> <object path | x,y> [seconds]
//                                             the finger presses the object (held that long first),
//                                             moves to the other one (or the world point x,y) and lifts there
//   set <object path> [text]                  types into an InputField, picks a Dropdown option,
//                                             slides a Slider or ticks a Toggle
//   show [object path]                        the active roots, or the texts and pictures shown under the object
//   (an object path is A/B/C; Name[n] picks the n-th of siblings that share a name)
//   key <KeyCode>                             a key press (Escape is the back key)
//   wait <seconds>                            let the game run
//   quit                                      leave the game (paused, then quit)
using System;
using System.Globalization;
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
				case "tap":
					float held;
					if (words.Length < 2)
						Console.WriteLine("usage: tap <object path> [seconds]");
					else if (Found(words[1]))
						EngineHost.Tap(EngineHost.Find(words[1]), words.Length > 2 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out held) ? held : 0f);
					EngineHost.Wait(0.5f);
					break;
				case "drag":
					if (words.Length < 3)
						Console.WriteLine("usage: drag <object path> <object path | x,y> [seconds]");
					else if (Found(words[1]))
					{
						string[] xy = words[2].Split(',');
						float x, y, hold;
						if (words.Length < 4 || !float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out hold))
							hold = 0f;
						if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
							&& float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
							EngineHost.Drag(EngineHost.Find(words[1]), null, new Vector3(x, y, 0f), hold);
						else if (Found(words[2]))
							EngineHost.Drag(EngineHost.Find(words[1]), EngineHost.Find(words[2]), Vector3.zero, hold);
					}
					EngineHost.Wait(0.5f);
					break;
				case "set":
					if (words.Length < 2)
						Console.WriteLine("usage: set <object path> [text]");
					else if (Found(words[1]))
					{
						string[] typed = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
						EngineHost.Set(EngineHost.Find(words[1]), typed.Length > 2 ? typed[2] : "");
					}
					EngineHost.Wait(0.5f);
					break;
				case "show":
					foreach (string shown in EngineHost.Show(words.Length > 1 ? words[1] : null))
						Console.WriteLine(shown);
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
					EngineHost.Wait(words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) ? seconds : 1f);
					break;
				case "quit":
					Quit();
					return 0;
				default:
					Console.WriteLine("commands: send <path> <message> [argument] | tap <path> [seconds] | drag <path> <path | x,y> [seconds] | set <path> [text] | show [path] | key <KeyCode> | wait <seconds> | quit");
					break;
			}
			if (scene != SceneManager.GetActiveScene().name)
				Console.WriteLine("scene: " + (scene = SceneManager.GetActiveScene().name));
		}
		Quit();
		return 0;
	}

	// An active object at that path, or a line that says there is none.
	static bool Found(string path)
	{
		GameObject go = EngineHost.Find(path);
		if (go != null && go.activeInHierarchy)
			return true;
		Console.WriteLine("no active object '" + path + "'");
		return false;
	}

	// A phone leaves the game paused before it ends it.
	static void Quit()
	{
		EngineHost.Pause(true);
		EngineHost.Quit();
	}
}
