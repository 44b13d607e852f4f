// Stand-in for UnityEngine (engine stand-in): Time, Application, Debug, PlayerPrefs, Input, Touch, KeyCode.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time, s_Unscaled;
		static float s_Delta, s_UnscaledDelta;
		static int s_Frame;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get { return s_Delta; } }
		/// <summary>
		/// The same fixed frame length as deltaTime, unlike Unity, which gives an average smoothed
		/// over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return s_Delta; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
		public static int frameCount { get { return s_Frame; } }

		// One frame lasts 1 / Application.targetFrameRate seconds (30 frames a second when unset).
		internal static float FrameLength { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }

		internal static void Advance()
		{
			s_UnscaledDelta = FrameLength;
			s_Delta = s_UnscaledDelta;
			s_Unscaled += s_UnscaledDelta;
			s_Time += s_Delta;
			s_Frame++;
		}

		internal static void Reset()
		{
			s_Time = s_Unscaled = 0;
			s_Delta = s_UnscaledDelta = 0f;
			s_Frame = 0;
		}
	}

	public enum NetworkReachability { NotReachable }

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath { get; internal set; } = "";
		// A built player, not the editor.
		public static bool isEditor { get { return false; } }
		// Player settings of this build.
		public static string version { get { return "1.0"; } }
		public static string identifier { get { return "com.company.game"; } }
		// No network here.
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

		// No browser here: the address is recorded (EngineHost.OpenedUrls) and logged.
		public static void OpenURL(string url)
		{
			Core.OpenedUrls.Add(url);
			Debug.Log("OpenURL " + url);
		}
	}

	public static class Debug
	{
		static void Write(string prefix, object message) { Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString())); }

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("[warn] ", message); }
		public static void LogError(object message) { Write("[error] ", message); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		/// <summary>
		/// The context is ignored; Unity uses it to point at the object in the editor.
		/// </summary>
		public static void LogException(Exception exception, Object context)
		{
			// The engine's reflection frames say nothing about the game; they are left out.
			string[] lines = (exception == null ? "Null" : exception.ToString()).Split('\n');
			Write("[error] ", string.Join("\n", Array.FindAll(lines, l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_"))));
		}
	}

	// Values live in memory and are written to <persistentDataPath>/PlayerPrefs.txt by Save (and on quit);
	// the file is read back on first use after the engine is reset.
	public static class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<char, string>> s_Values;

		static string FilePath { get { return string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, KeyValuePair<char, string>> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, KeyValuePair<char, string>>();
				string file = FilePath;
				if (file != null && File.Exists(file))
					foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
					{
						string[] parts = line.Split('\t');
						if (parts.Length == 3 && parts[0].Length == 1)
							s_Values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
					}
				return s_Values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		static bool TryGet(string key, char type, out string value)
		{
			KeyValuePair<char, string> v;
			value = null;
			if (key == null || !Values.TryGetValue(key, out v) || v.Key != type) return false;
			value = v.Value;
			return true;
		}

		public static void SetInt(string key, int value) { Values[key] = new KeyValuePair<char, string>('i', value.ToString(CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string s; return TryGet(key, 'i', out s) ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = new KeyValuePair<char, string>('s', value ?? ""); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string s; return TryGet(key, 's', out s) ? s : defaultValue; }
		public static bool HasKey(string key) { return key != null && Values.ContainsKey(key); }

		public static void Save()
		{
			string file = FilePath;
			if (file == null) return;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> kv in Values)
				b.Append(kv.Value.Key).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, b.ToString(), Encoding.UTF8);
		}

		internal static void Forget() { s_Values = null; }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public enum KeyCode { Escape = 27 }

	// What the host sets for a frame: mouse position and buttons, keys.
	public static class Input
	{
		static Vector3 s_Mouse;
		static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3];
		static bool s_PendingMouse;
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();
		static readonly List<KeyCode> s_Pressed = new List<KeyCode>(), s_ReleaseNext = new List<KeyCode>();

		public static Vector3 mousePosition { get { return s_Mouse; } }
		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_Held[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_Down[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_Up[button]; }
		// No touch screen here: the host's pointer is the mouse, so there is never a touch.
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }

		internal static void SetMouse(Vector3 position, bool down) { s_Mouse = position; s_PendingMouse = down; }
		internal static void PressKey(KeyCode key) { s_Pressed.Add(key); }

		internal static void BeginFrame()
		{
			// Only button 0 is ever fed from the host, so GetMouseButton(1) and GetMouseButton(2)
			// stay false, unlike Unity, which reports the right and middle buttons.
			if (s_PendingMouse != s_Held[0])
			{
				s_Held[0] = s_PendingMouse;
				(s_PendingMouse ? s_Down : s_Up)[0] = true;
			}
			foreach (KeyCode k in s_ReleaseNext) { s_Keys.Remove(k); s_KeysUp.Add(k); }
			s_ReleaseNext.Clear();
			// A pressed key is held for a single frame and released at the start of the next,
			// unlike Unity, which reports a key as held for as long as it is physically down.
			foreach (KeyCode k in s_Pressed) { s_Keys.Add(k); s_KeysDown.Add(k); s_ReleaseNext.Add(k); }
			s_Pressed.Clear();
		}

		internal static void EndFrame()
		{
			Array.Clear(s_Down, 0, 3);
			Array.Clear(s_Up, 0, 3);
			s_KeysDown.Clear();
			s_KeysUp.Clear();
		}

		internal static void Reset()
		{
			s_Mouse = Vector3.zero;
			s_PendingMouse = false;
			Array.Clear(s_Held, 0, 3);
			EndFrame();
			s_Keys.Clear();
			s_Pressed.Clear();
			s_ReleaseNext.Clear();
		}
	}
}
