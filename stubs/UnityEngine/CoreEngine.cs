// Stand-in for UnityEngine (engine stand-in): the player loop — messages, activation, destroy, coroutines, invokes, frame clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class InvokeEntry
	{
		public MonoBehaviour Owner;
		public string Name;
		public double Due;
		public float Rate;
		public bool Cancelled;
	}

	internal static class Core
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
		internal static readonly List<string> OpenedUrls = new List<string>();
		static bool s_InFrame, s_InEndOfFrame;

		internal static void Reset()
		{
			foreach (GameObject go in Objects.ToArray()) MarkDestroyed(go);
			Objects.Clear();
			Behaviours.Clear();
			s_StartQueue.Clear();
			s_Coroutines.Clear();
			Invokes.Clear();
			s_Destroys.Clear();
			OpenedUrls.Clear();
			s_InFrame = s_InEndOfFrame = false;
		}

		// ---------- messages ----------
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo[] found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return s_Methods[key] = list.ToArray();
		}

		// The method Unity would call for this message: with an argument, a one-parameter method taking it (or a
		// parameterless one); without, a parameterless one.
		internal static MethodInfo FindMethod(Type type, string name, bool hasArg, object arg = null, bool anyArg = false)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (hasArg && (anyArg || (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))) return m;
			}
			return none;
		}

		internal static bool Message(MonoBehaviour mb, string name)
		{
			return Call(mb, FindMethod(mb.GetType(), name, false), null);
		}

		internal static bool Call(MonoBehaviour mb, MethodInfo m, object arg)
		{
			if (m == null) return false;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
				IEnumerator routine = r as IEnumerator;
				// Any message that returns an IEnumerator runs as a coroutine here, Awake and
				// Update included; Unity refuses Awake, Update, LateUpdate and FixedUpdate as
				// coroutines.
				if (routine != null) StartCoroutine(mb, routine, m.Name);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
			catch (ArgumentException e) { Debug.LogException(e, mb); }
			return true;
		}

		internal static bool SendMessage(GameObject go, string name, object value, bool hasArg, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				// Behaviours on an inactive object still get the message in this stub; Unity sends
				// no messages to an inactive GameObject.
				if (mb == null || mb.m_Destroyed) continue;
				any |= Call(mb, FindMethod(mb.GetType(), name, hasArg, value), value);
			}
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
			return any;
		}

		// Sends a message to every live behaviour (OnApplicationPause, OnApplicationQuit).
		internal static void Broadcast(string name, object arg, bool hasArg)
		{
			foreach (MonoBehaviour mb in Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Call(mb, FindMethod(mb.GetType(), name, hasArg, arg), arg);
		}

		// ---------- components and activation ----------
		internal static Component CreateComponent(Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
			{
				Debug.LogError("Cannot add component of type " + type.Name);
				return null;
			}
			return (Component)Activator.CreateInstance(type, true);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go.m_Destroyed) return null;
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform)) UseRectTransform(go);
				return go.GetComponent(type);
			}
			foreach (object a in type.GetCustomAttributes(true))
			{
				if (a.GetType().Name != "RequireComponent") continue;
				foreach (FieldInfo f in a.GetType().GetFields())
				{
					Type need = f.GetValue(a) as Type;
					if (need != null && go.GetComponent(need) == null) AddComponent(go, need);
				}
				foreach (PropertyInfo p in a.GetType().GetProperties())
				{
					Type need = p.PropertyType == typeof(Type) && p.GetIndexParameters().Length == 0 ? p.GetValue(a) as Type : null;
					if (need != null && go.GetComponent(need) == null) AddComponent(go, need);
				}
			}
			Component c = CreateComponent(type);
			if (c == null) return null;
			c.m_GameObject = go;
			go.m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && go.activeInHierarchy) Wake(mb);
			return c;
		}

		internal static void UseRectTransform(GameObject go)
		{
			Transform old = go.m_Transform;
			if (old is RectTransform) return;
			RectTransform rt = new RectTransform { m_GameObject = go, m_Parent = old.m_Parent, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
			rt.m_Children.AddRange(old.m_Children);
			foreach (Transform c in rt.m_Children) c.m_Parent = rt;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			go.m_Transform = rt;
			go.m_Components[0] = rt;
			old.m_Destroyed = true;
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.m_Destroyed) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Behaviours.Add(mb);
				Message(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_OnEnabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_OnEnabled = true;
				Message(mb, "OnEnable");
				if (!mb.m_Started) s_StartQueue.Add(mb);
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) Wake(mb);
			}
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
				if (t.m_GameObject.m_ActiveSelf && t.m_GameObject.activeInHierarchy) Activate(t.m_GameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				StopCoroutines(mb, co => true);
				if (mb.m_OnEnabled)
				{
					mb.m_OnEnabled = false;
					Message(mb, "OnDisable");
				}
			}
			foreach (Transform t in go.m_Transform.m_Children.ToArray()) Deactivate(t.m_GameObject);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (wasActive && !now) Deactivate(go);
			else if (!wasActive && now) Activate(go);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_Destroyed || go.m_ActiveSelf == value) return;
			bool was = go.activeInHierarchy;
			go.m_ActiveSelf = value;
			ActiveChanged(go, was);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.m_Enabled == value) return;
			b.m_Enabled = value;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_Awoken || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
			if (value) Wake(mb);
			else if (mb.m_OnEnabled)
			{
				mb.m_OnEnabled = false;
				Message(mb, "OnDisable");
			}
		}

		// Puts an object built aside (clone, prefab or scene object) into the world.
		internal static void MakeWorld(GameObject go)
		{
			go.m_Asset = false;
			Objects.Add(go);
			foreach (Transform t in go.m_Transform.m_Children) MakeWorld(t.m_GameObject);
		}

		// ---------- finding ----------
		internal static T[] Cast<T>(Component[] cs) { T[] r = new T[cs.Length]; for (int i = 0; i < cs.Length; i++) r[i] = (T)(object)cs[i]; return r; }

		internal static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found, bool firstOnly)
		{
			if (!includeInactive && !go.ActiveChain) return;
			foreach (Component c in go.m_Components)
				if (type.IsInstanceOfType(c)) { found.Add(c); if (firstOnly) return; }
			foreach (Transform t in go.m_Transform.m_Children)
			{
				Collect(t.m_GameObject, type, includeInactive, found, firstOnly);
				if (firstOnly && found.Count > 0) return;
			}
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		// GameObject.Find: a name, or a path "A/B/C" ("/A/B" from a root); active objects only unless asked.
		internal static GameObject FindByPath(string path, bool includeInactive)
		{
			if (string.IsNullOrEmpty(path)) return null;
			bool fromRoot = path[0] == '/';
			string[] parts = path.Trim('/').Split('/');
			GameObject inactive = null;
			foreach (GameObject go in Objects)
			{
				if (go.m_Destroyed || !IsNamed(go.m_Transform, parts[parts.Length - 1])) continue;
				Transform t = go.m_Transform;
				int i = parts.Length - 1;
				while (i > 0 && t.m_Parent != null && IsNamed(t.m_Parent, parts[i - 1])) { t = t.m_Parent; i--; }
				if (i > 0 || (fromRoot && t.m_Parent != null)) continue;
				if (go.activeInHierarchy) return go;
				if (inactive == null) inactive = go;
			}
			return includeInactive ? inactive : null;
		}

		// "Name", or "Name[n]": the n-th (from 0) of the siblings that share that name.
		static bool IsNamed(Transform t, string part)
		{
			// The "[n]" index form is this stub's own; Unity's GameObject.Find matches each name
			// literally, brackets included.
			int open = part.EndsWith("]") ? part.LastIndexOf('[') : -1;
			if (open < 0) return t.m_GameObject.m_Name == part;
			string name = part.Substring(0, open);
			return t.m_GameObject.m_Name == name
				&& t.Siblings().FindAll(s => s.m_GameObject.m_Name == name).IndexOf(t).ToString() == part.Substring(open + 1, part.Length - open - 2);
		}

		// The object's path of names from its root, with [n] where siblings share a name.
		internal static string PathOf(Transform t)
		{
			List<Transform> same = t.Siblings().FindAll(s => s.m_GameObject.m_Name == t.m_GameObject.m_Name);
			string name = t.m_GameObject.m_Name + (same.Count > 1 ? "[" + same.IndexOf(t) + "]" : "");
			return t.m_Parent == null ? name : PathOf(t.m_Parent) + "/" + name;
		}

		// ---------- destroy ----------
		internal static void Destroy(Object obj, float delay)
		{
			if (Object.IsNull(obj)) return;
			s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + delay));
		}

		internal static void DestroyNow(Object obj, bool allowAssets)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if ((go ?? comp?.m_GameObject)?.m_Asset == true && !allowAssets)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss (" + obj.name + ")");
				return;
			}
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				Flatten(go, tree);
				if (go.activeInHierarchy) Deactivate(go);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.m_Awoken && !mb.m_Destroyed) { StopCoroutines(mb, co => true); Message(mb, "OnDestroy"); }
					}
				if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
				foreach (GameObject g in tree) MarkDestroyed(g);
			}
			else if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. Destroy the GameObject instead."); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					StopCoroutines(mb, co => true);
					if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Message(mb, "OnDisable"); }
					if (mb.m_Awoken && !mb.m_Destroyed) Message(mb, "OnDestroy");
				}
				comp.m_Destroyed = true;
				comp.m_GameObject.m_Components.Remove(comp);
			}
			else obj.m_Destroyed = true;
		}

		static void Flatten(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.m_Transform.m_Children) Flatten(t.m_GameObject, list);
		}

		static void MarkDestroyed(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			Flatten(go, tree);
			foreach (GameObject g in tree)
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
				Objects.Remove(g);
			}
		}

		// ---------- coroutines ----------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) { Debug.LogError("Coroutine routine is null"); return null; }
			if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Name = name };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in s_Coroutines)
				if (co.m_Owner == (object)owner && !co.m_Done && which(co)) co.m_Done = true;
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, co.m_Owner); co.m_Done = true; return; }
				if (co.m_Done) return;
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) co.m_Done = true;
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null && !(y is CustomYieldInstruction)) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = y;
				co.m_WaitFrame = Time.frameCount;
				co.m_EndFrame = s_InFrame && !s_InEndOfFrame ? Time.frameCount : Time.frameCount + 1;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) co.m_Until = Time.s_Time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object y = co.m_Wait;
			if (y is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= co.m_EndFrame;
			if (endOfFrame) return false;
			Coroutine other = y as Coroutine;
			if (other != null) return other.m_Done;
			if (Time.frameCount <= co.m_WaitFrame) return false;
			if (y is WaitForSeconds) return Time.s_Time >= co.m_Until - 1e-5;
			AsyncOperation op = y as AsyncOperation;
			if (op != null) return op.isDone;
			CustomYieldInstruction custom = y as CustomYieldInstruction;
			if (custom != null) return !custom.keepWaiting;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
				bool ready;
				try { ready = Ready(co, endOfFrame); }
				catch (Exception e) { Debug.LogException(e, co.m_Owner); co.m_Done = true; continue; }
				if (!ready) continue;
				co.m_Wait = null;
				Advance(co);
			}
			// A coroutine waiting on one that ended during this pass goes on in the same frame.
			for (bool again = !endOfFrame; again; )
			{
				again = false;
				foreach (Coroutine co in s_Coroutines.ToArray())
				{
					Coroutine other = co.m_Wait as Coroutine;
					if (co.m_Done || other == null || !other.m_Done) continue;
					co.m_Wait = null;
					Advance(co);
					again = true;
				}
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---------- invokes ----------
		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			Invokes.Add(new InvokeEntry { Owner = owner, Name = name, Due = Time.s_Time + time, Rate = rate });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in Invokes.ToArray())
			{
				if (e.Cancelled || e.Owner.m_Destroyed) { e.Cancelled = true; continue; }
				if (Time.s_Time < e.Due - 1e-5) continue;
				if (e.Rate > 0f) e.Due += e.Rate; else e.Cancelled = true;
				if (!Call(e.Owner, FindMethod(e.Owner.GetType(), e.Name, false), null))
					Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
			}
			Invokes.RemoveAll(e => e.Cancelled);
		}

		// ---------- the frame ----------
		static bool Running(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_OnEnabled && mb.m_Started; }

		static void RunAll(string message)
		{
			foreach (MonoBehaviour mb in Behaviours.ToArray())
				if (Running(mb)) Call(mb, FindMethod(mb.GetType(), message, false), null);
		}

		internal static void Frame()
		{
			s_InFrame = true;
			try
			{
				Time.Advance();
				Input.BeginFrame();
				SceneManagement.SceneManager.ProcessPending();
				while (s_StartQueue.Count > 0)
				{
					MonoBehaviour[] starting = s_StartQueue.ToArray();
					s_StartQueue.Clear();
					foreach (MonoBehaviour mb in starting)
					{
						if (mb.m_Started || mb.m_Destroyed || !mb.m_OnEnabled) continue;
						mb.m_Started = true;
						Message(mb, "Start");
					}
				}
				EngineHost.DeliverPointer();
				// Physics steps once per frame by that frame's delta, and no FixedUpdate message
				// is ever sent; Unity steps at a fixed timestep, possibly several times a frame,
				// and calls FixedUpdate before each step.
				Physics2D.Simulate(Time.deltaTime);
				RunAll("Update");
				RunInvokes();
				RunCoroutines(false);
				Animation.Step();
				RunAll("LateUpdate");
				s_InEndOfFrame = true;
				RunCoroutines(true);
				// Due destroys run only after the end-of-frame coroutines here; Unity destroys
				// objects after the Update loop and before rendering, so such coroutines would
				// already find them gone.
				foreach (KeyValuePair<Object, double> d in s_Destroys.ToArray())
					if (d.Value <= Time.s_Time + 1e-5)
					{
						s_Destroys.Remove(d);
						DestroyNow(d.Key, false);
					}
				Behaviours.RemoveAll(b => b.m_Destroyed);
				Input.EndFrame();
			}
			finally { s_InFrame = s_InEndOfFrame = false; }
		}
	}
}
