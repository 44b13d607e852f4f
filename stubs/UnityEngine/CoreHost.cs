// Stand-in for UnityEngine (engine stand-in): EngineHost — not Unity API; what the host program and the tests
// use to do Unity's part: reset the engine, step frames, and pass the player's input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class EngineHost
	{
		static string s_ResourcesRoot;

		// Where Resources.Load and the scenes look; the build output's Resources folder unless set.
		public static string ResourcesRoot
		{
			get { return s_ResourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { s_ResourcesRoot = value; }
		}

		// The folder where the server stand-ins (analytics, backend database, social) keep their data.
		public static string ServerFolder { get; private set; }

		// Every live object (root objects and their children) is dropped without messages; clock, input,
		// scenes, loaded assets and the PlayerPrefs cache start over; the save folder is set and created, and
		// so is the server folder (<save folder>/server unless given).
		public static void Reset(string persistentDataPath, string serverFolder = null)
		{
			Core.Reset();
			SceneManagement.SceneManager.Reset();
			Resources.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Forget();
			Application.targetFrameRate = -1;
			Application.persistentDataPath = persistentDataPath;
			if (!string.IsNullOrEmpty(persistentDataPath)) Directory.CreateDirectory(persistentDataPath);
			ServerFolder = serverFolder ?? (string.IsNullOrEmpty(persistentDataPath) ? null : Path.Combine(persistentDataPath, "server"));
			if (ServerFolder != null) Directory.CreateDirectory(ServerFolder);
		}

		// Runs frames: pending scene load, Start, Update, invokes and coroutines, LateUpdate, end-of-frame
		// coroutines, end-of-frame destroys, then one-frame input is cleared.
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Core.Frame();
		}

		// Steps frames until that many seconds of (unscaled) game time have passed.
		public static void Wait(float seconds)
		{
			double end = Time.s_Unscaled + seconds - 1e-6;
			do Core.Frame(); while (Time.s_Unscaled < end);
		}

		// GetKeyDown (and GetKey) during the next frame, GetKeyUp during the one after.
		public static void PressKey(KeyCode key) { Input.PressKey(key); }

		// Mouse position now; button 0 held or not from the next frame (GetMouseButtonDown/Up on the change).
		public static void SetMouse(Vector3 position, bool down) { Input.SetMouse(position, down); }

		// All live root objects, in scene order.
		public static IEnumerable<GameObject> Roots { get { return Core.Objects.FindAll(g => g.m_Transform.m_Parent == null); } }

		// Addresses given to Application.OpenURL.
		public static IReadOnlyList<string> OpenedUrls { get { return Core.OpenedUrls; } }

		// A live object by name or path "A/B/C", inactive ones too (active preferred).
		public static GameObject Find(string objectPath) { return Core.FindByPath(objectPath, true); }

		// The player taps what is wired to <message> on the object at <objectPath>: SendMessage with the argument
		// converted to the method's parameter type. False (and a log line) when the object is missing or
		// inactive, or nothing on it takes the message.
		public static bool Send(string objectPath, string message, string argument = null)
		{
			GameObject go = Find(objectPath);
			if (go == null) { Debug.LogWarning("send: no object '" + objectPath + "'"); return false; }
			if (!go.activeInHierarchy) { Debug.LogWarning("send: object '" + objectPath + "' is not active"); return false; }
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				MethodInfo m = Core.FindMethod(mb.GetType(), message, argument != null, argument, true);
				if (m == null) continue;
				object arg = null;
				if (m.GetParameters().Length == 1)
				{
					Type pt = m.GetParameters()[0].ParameterType;
					try { arg = argument == null ? (pt.IsValueType ? Activator.CreateInstance(pt) : null) : PlainAsset.Convert(argument, pt); }
					catch (Exception e) { Debug.LogWarning("send: cannot pass '" + argument + "' as " + pt.Name + ": " + e.Message); return false; }
				}
				any |= Core.Call(mb, m, arg);
			}
			if (!any) Debug.LogWarning("send: nothing on '" + objectPath + "' takes " + message);
			return any;
		}

		// The player taps the object: OnMouseDown/OnMouseUp/OnMouseUpAsButton on it, then the pointer
		// down/up/click handlers (on it or the nearest parent that has one), as the event system does.
		public static void Click(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) { Debug.LogWarning("click: object missing or inactive"); return; }
			foreach (string m in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
				if (go.activeInHierarchy) Core.SendMessage(go, m, null, false, SendMessageOptions.DontRequireReceiver);
			PointerEventData data = new PointerEventData(EventSystem.current);
			data.position = Input.mousePosition;
			Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
			Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
			Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
		}

		static void Execute<T>(GameObject go, Action<T> call) where T : class
		{
			for (Transform t = go.transform; t != null; t = t.m_Parent)
			{
				List<T> handlers = new List<T>();
				foreach (Component c in t.m_GameObject.m_Components)
				{
					Behaviour b = c as Behaviour;
					if (c is T && (b == null || b.isActiveAndEnabled)) handlers.Add(c as T);
				}
				if (handlers.Count == 0) continue;
				foreach (T h in handlers)
				{
					try { call(h); }
					catch (Exception e) { Debug.LogException(e); }
				}
				return;
			}
		}

		// The app goes to the background (true) or comes back (false): OnApplicationPause on every live behaviour.
		public static void Pause(bool paused) { Core.Broadcast("OnApplicationPause", paused, true); }

		// The app quits: OnApplicationQuit on every live behaviour, PlayerPrefs written, then every object ends
		// (OnDisable/OnDestroy).
		public static void Quit()
		{
			Core.Broadcast("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
			foreach (GameObject go in Core.Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null) Core.DestroyNow(go, false);
		}
	}
}
