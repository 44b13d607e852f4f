// Stand-in for UnityEngine (engine stand-in): UnityException, Object, ScriptableObject, GameObject, Component, Behaviour, MonoBehaviour, SendMessageOptions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	// What the engine throws for a misuse of its objects (a child index out of bounds, ...).
	public class UnityException : SystemException
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public class Object
	{
		static int s_NextId;
		int m_Id;
		internal string m_Name;
		internal bool m_Destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set { Component c = this as Component; if (c != null && c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
		}

		public int GetInstanceID() { return m_Id != 0 ? m_Id : (m_Id = ++s_NextId); }
		public override int GetHashCode() { return GetInstanceID(); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		internal Object CloneAsset()
		{
			Object c = (Object)MemberwiseClone();
			c.m_Id = 0;
			c.m_Name = m_Name + "(Clone)";
			return c;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, false, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		public static void Destroy(Object obj) { Core.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Core.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Core.DestroyNow(obj, allowDestroyingAssets); }

		/// <summary>
		/// For a child object this marks the root of its hierarchy, unlike Unity, which only logs a
		/// warning for an object that is not a root and does not keep it.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object { foreach (Object o in Core.FindAll(typeof(T))) return (T)o; return null; }
		public static T[] FindObjectsOfType<T>() where T : Object { List<T> r = new List<T>(); foreach (Object o in Core.FindAll(typeof(T))) r.Add((T)o); return r.ToArray(); }
	}

	// Data assets (skeleton data, atlases): loaded or created as blank placeholders, no messages.
	public class ScriptableObject : Object { }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true, m_Asset, m_DontDestroy;
		string m_Tag = "Untagged";

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			m_Name = name;
			m_Asset = asset;
			m_Transform = new Transform { m_GameObject = this };
			m_Components.Add(m_Transform);
			if (!asset) Core.Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag, unlike Unity, which throws a UnityException when the
		/// tag is not defined in the project's tag list.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		/// <summary>
		/// Any number is kept, unlike Unity, which logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool CompareTag(string tag) { return m_Tag == tag; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return !m_Asset && !m_Destroyed && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); } }
		public void SetActive(bool value) { Core.SetActive(this, value); }

		// Active through the parents, whether or not the object is in the world (prefab assets too).
		internal bool ActiveChain { get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.ActiveChain); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Core.AddComponent(this, componentType); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { return Core.Cast<T>(GetComponents(typeof(T))); }
		public Component[] GetComponents(Type type) { return m_Components.FindAll(c => type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Core.Collect(this, type, includeInactive, found, true);
			return found.Count > 0 ? found[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Core.Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Core.Collect(this, type, includeInactive, found, false);
			return found.ToArray();
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				if (t.m_GameObject.ActiveChain) { Component c = t.m_GameObject.GetComponent(type); if (c != null) return c; }
			return null;
		}

		public static GameObject Find(string name) { return Core.FindByPath(name, false); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Core.Objects.FindAll(g => !g.m_Destroyed && g.activeInHierarchy && g.m_Tag == tag).ToArray(); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { Core.SendMessage(this, methodName, value, true, options); }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { Core.SetEnabled(this, value); } }
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_OnEnabled, m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Core.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = Core.FindMethod(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			return Core.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(Coroutine routine) { Core.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Core.StopCoroutines(this, c => c.m_Name == methodName); }
		public void StopAllCoroutines() { Core.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Core.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Core.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Core.Invokes.ForEach(i => { if (i.Owner == this) i.Cancelled = true; }); }
		public void CancelInvoke(string methodName) { Core.Invokes.ForEach(i => { if (i.Owner == this && i.Name == methodName) i.Cancelled = true; }); }
	}
}
