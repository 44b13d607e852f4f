// Stand-in for UnityEngine (engine stand-in): EngineHost — not Unity API; what the host program and the tests
// use to do Unity's part: reset the engine, step frames, and pass the player's input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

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
			s_Pointer.Clear();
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

		// The pointer events of the next frame, delivered after Start and before Update, where Unity's
		// OnMouse* messages and input module run.
		static readonly List<Action> s_Pointer = new List<Action>();

		internal static void DeliverPointer()
		{
			Action[] events = s_Pointer.ToArray();
			s_Pointer.Clear();
			foreach (Action e in events) e();
		}

		// One frame with the finger at a screen point, down or lifted, and the events it brings.
		static void Frame(Vector3 at, bool down, Action events)
		{
			Input.SetMouse(at, down);
			s_Pointer.Add(events);
			Core.Frame();
		}

		// Where the object is on the screen (the middle of its 2D collider, if it has one), seen through its
		// canvas's camera or the main camera. Nothing is laid out here, so a canvas's objects stand in world
		// units like the rest.
		public static Vector3 ScreenPoint(GameObject go)
		{
			Canvas canvas = go.GetComponentInParent<Canvas>();
			Camera camera = canvas != null && canvas.rootCanvas.worldCamera != null ? canvas.rootCanvas.worldCamera : Camera.main;
			Collider2D shape = go.GetComponent<Collider2D>();
			return ToScreen(shape != null ? go.transform.TransformPoint(shape.offset) : go.transform.position, camera);
		}

		static Vector3 ToScreen(Vector3 world, Camera camera)
		{
			return camera == null ? new Vector3(world.x, world.y, 0f) : camera.WorldToScreenPoint(world);
		}

		// The object or its nearest parent that has an active handler of that kind, as the event system finds it.
		static GameObject Handler<T>(GameObject go) where T : class, IEventSystemHandler
		{
			for (Transform t = go == null ? null : go.transform; t != null; t = t.m_Parent)
				foreach (Component c in t.m_GameObject.m_Components)
					if (c is T && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)) return t.m_GameObject;
			return null;
		}

		static void Mouse(GameObject go, string message)
		{
			if (go != null && go.activeInHierarchy) Core.SendMessage(go, message, null, false, SendMessageOptions.DontRequireReceiver);
		}

		static bool TakesMouse(GameObject go)
		{
			foreach (Component c in go.m_Components)
				foreach (string m in new[] { "OnMouseDown", "OnMouseUp", "OnMouseDrag", "OnMouseUpAsButton" })
					if (c is MonoBehaviour && Core.FindMethod(c.GetType(), m, false) != null) return true;
			return false;
		}

		// What gets the OnMouse* messages: the object when something on it takes them, else (for an object in
		// the world, not on a canvas) the first collider under the finger, nearest the camera, that does, from
		// the same 2D hits the game's raycasts get.
		static GameObject MouseTarget(GameObject go, Vector3 screen)
		{
			if (TakesMouse(go)) return go;
			if (Camera.main == null || go.GetComponentInParent<Canvas>() != null) return null;
			Vector3 world = Camera.main.ScreenToWorldPoint(screen);
			foreach (RaycastHit2D hit in Physics2D.RaycastAll(world, Vector2.zero))
				if (TakesMouse(hit.collider.gameObject)) return hit.collider.gameObject;
			return null;
		}

		// The finger goes down on the object: OnMouseDown, the selection left unless the object takes it, and
		// the pointer down handler; answers the object that then holds the press.
		static GameObject Down(GameObject go, GameObject mouse, PointerEventData data)
		{
			Mouse(mouse, "OnMouseDown");
			EventSystem events = EventSystem.current;
			if (events != null && Handler<ISelectHandler>(go) != events.currentSelectedGameObject)
				events.SetSelectedGameObject(null);
			GameObject press = Handler<IPointerDownHandler>(go);
			ExecuteEvents.Execute<IPointerDownHandler>(press, data, (h, d) => h.OnPointerDown(data));
			return press ?? Handler<IPointerClickHandler>(go);
		}

		// The finger lifts over the object (null: over nothing the game can hit): OnMouseUp (and
		// OnMouseUpAsButton when still over what took OnMouseDown), pointer up on the press, and the click when the press
		// lifts over its own click handler.
		static void Up(GameObject mouse, bool overMouse, GameObject over, GameObject press, PointerEventData data)
		{
			Mouse(mouse, "OnMouseUp");
			if (overMouse) Mouse(mouse, "OnMouseUpAsButton");
			ExecuteEvents.Execute<IPointerUpHandler>(press, data, (h, d) => h.OnPointerUp(data));
			if (press != null && Handler<IPointerClickHandler>(over) == press)
				ExecuteEvents.Execute<IPointerClickHandler>(press, data, (h, d) => h.OnPointerClick(data));
		}

		static int Frames(float seconds)
		{
			return Math.Max(1, (int)Math.Round(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30)));
		}

		// The player presses the object for that long (one frame at least) and lifts: the mouse stands at the
		// object's point on the screen, OnMouseDrag runs while held, and Input sees the press.
		public static void Tap(GameObject go, float seconds = 0f)
		{
			if (go == null || !go.activeInHierarchy) { Debug.LogWarning("tap: object missing or inactive"); return; }
			Vector3 at = ScreenPoint(go);
			PointerEventData data = new PointerEventData(EventSystem.current) { position = at };
			GameObject press = null, mouse = MouseTarget(go, at);
			Frame(at, true, () => press = Down(go, mouse, data));
			for (int i = Frames(seconds); i > 1; i--)
				Frame(at, true, () => Mouse(mouse, "OnMouseDrag"));
			Frame(at, false, () => Up(mouse, true, go, press, data));
		}

		// The player presses the object (holds it that long first, when given), moves over a few frames to the
		// other object (or, with none, to the world point, seen through the main camera) and lifts there: begin drag past the drag threshold, drag, the press given up to the
		// drag, drop on what is under the finger, end drag, and the OnMouse* messages.
		public static void Drag(GameObject go, GameObject onto, Vector3 world, float seconds = 0f)
		{
			if (go == null || !go.activeInHierarchy) { Debug.LogWarning("drag: object missing or inactive"); return; }
			Vector3 to = onto != null ? ScreenPoint(onto) : ToScreen(world, Camera.main);
			Vector3 at = ScreenPoint(go);
			PointerEventData data = new PointerEventData(EventSystem.current) { position = at };
			GameObject press = null, drag = null, mouse = MouseTarget(go, at);
			bool dragging = false;
			Frame(at, true, () => { press = Down(go, mouse, data); drag = Handler<IDragHandler>(go); });
			for (int i = seconds > 0f ? Frames(seconds) : 1; i > 1; i--)
				Frame(at, true, () => Mouse(mouse, "OnMouseDrag"));
			const int steps = 5;
			for (int i = 1; i <= steps; i++)
			{
				Vector3 p = Vector3.Lerp(at, to, i / (float)steps);
				Frame(p, true, () =>
				{
					data.position = p;
					Mouse(mouse, "OnMouseDrag");
					if (drag == null || (!dragging && (p - at).magnitude < 10f)) return;
					if (!dragging)
						ExecuteEvents.Execute<IBeginDragHandler>(drag, data, (h, d) => h.OnBeginDrag(data));
					dragging = true;
					if (press != drag)
					{
						ExecuteEvents.Execute<IPointerUpHandler>(press, data, (h, d) => h.OnPointerUp(data));
						press = null;
					}
					ExecuteEvents.Execute<IDragHandler>(drag, data, (h, d) => h.OnDrag(data));
				});
			}
			Frame(to, false, () =>
			{
				Up(mouse, onto != null && mouse == MouseTarget(onto, to), onto, press, data);
				if (!dragging) return;
				ExecuteEvents.Execute<IDropHandler>(Handler<IDropHandler>(onto), data, (h, d) => h.OnDrop(data));
				ExecuteEvents.Execute<IEndDragHandler>(drag, data, (h, d) => h.OnEndDrag(data));
			});
		}

		// What the player types into an InputField (focus, text, end of edit), picks in a Dropdown (option
		// index), slides a Slider to or ticks in a Toggle, with the events the control raises. False (and a
		// log line) when the object has no such control, it takes no input, or the value doesn't fit it. A
		// listener that throws is logged and the game goes on, as Unity's UI does.
		public static bool Set(GameObject go, string text)
		{
			Selectable control = go == null ? null : go.GetComponent<Selectable>();
			if (control == null || !control.IsActive() || !control.IsInteractable()) { Debug.LogWarning("set: no control that takes input there"); return false; }
			text = text ?? "";
			int index;
			float number;
			bool on;
			try
			{
				if (control is InputField)
				{
					InputField field = (InputField)control;
					field.ActivateInputField();
					field.text = text;
					field.DeactivateInputField();
				}
				else if (control is Dropdown && int.TryParse(text, out index)) ((Dropdown)control).value = index;
				else if (control is Slider && float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number)) ((Slider)control).value = number;
				else if (control is Toggle && bool.TryParse(text, out on)) ((Toggle)control).isOn = on;
				else { Debug.LogWarning("set: '" + text + "' does not fit " + control.GetType().Name); return false; }
			}
			catch (Exception e) { Debug.LogException(e, control); }
			return true;
		}

		// The screen as text: with no path, the active root objects; with a path, each active object under it
		// (itself included) that shows a text, as "path: text", and each that shows only a picture, as
		// "path: " and the name of its sprite, skeleton skin or data, or material, with "at x,y" (its world point, as
		// drag takes it) when it stands in the world rather than on a canvas.
		public static List<string> Show(string objectPath)
		{
			List<string> lines = new List<string>();
			if (string.IsNullOrEmpty(objectPath))
			{
				foreach (GameObject root in Roots)
					if (root.activeSelf) lines.Add(Core.PathOf(root.m_Transform));
				return lines;
			}
			GameObject go = Core.FindByPath(objectPath, false);
			if (go == null) Debug.LogWarning("show: no active object '" + objectPath + "'");
			else ShowTexts(go.m_Transform, lines);
			return lines;
		}

		static void ShowTexts(Transform t, List<string> lines)
		{
			if (!t.m_GameObject.activeInHierarchy) return;
			Text text = t.GetComponent<Text>();
			TextMesh mesh = t.GetComponent<TextMesh>();
			InputField field = t.GetComponent<InputField>();
			Dropdown dropdown = t.GetComponent<Dropdown>();
			string shown = text != null && text.enabled ? text.text : mesh != null ? mesh.text : field != null ? field.text
				: dropdown != null && dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : null;
			if (shown == null && (shown = Picture(t)) != null && t.GetComponentInParent<Canvas>() == null)
				shown += string.Format(System.Globalization.CultureInfo.InvariantCulture, " at {0:0.##},{1:0.##}", t.position.x, t.position.y);
			if (shown != null) lines.Add(Core.PathOf(t) + ": " + shown);
			foreach (Transform child in t.m_Children) ShowTexts(child, lines);
		}

		static string Picture(Transform t)
		{
			Image image = t.GetComponent<Image>();
			SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
			Spine.Unity.SkeletonRenderer skeleton = t.GetComponent<Spine.Unity.SkeletonRenderer>();
			Renderer renderer = t.GetComponent<Renderer>();
			Object shown = image != null && image.enabled ? image.sprite : sprite != null && sprite.enabled ? sprite.sprite : null;
			// An Image its file gives no sprite holds the blank placeholder named after the field: a plain colour.
			if (shown != null && shown.name != "m_Sprite") return shown.name;
			if (skeleton != null && skeleton.enabled && skeleton.skeleton != null && skeleton.skeleton.skin != null) return skeleton.skeleton.skin.Name;
			// With no skin set, a skeleton is drawn whole from its data: the data asset its file names (the blank
			// one named after the field is no name).
			if (skeleton != null && skeleton.enabled && skeleton.skeletonDataAsset != null && skeleton.skeletonDataAsset.name != "skeletonDataAsset")
				return skeleton.skeletonDataAsset.name;
			return renderer != null && renderer.enabled && renderer.sharedMaterial != null ? renderer.sharedMaterial.name : null;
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
