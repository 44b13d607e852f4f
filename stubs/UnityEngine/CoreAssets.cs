// Stand-in for UnityEngine (engine stand-in): Resources, TextAsset, and the plain-text prefab/scene form.
//
// Resources.Load(path) looks under EngineHost.ResourcesRoot for <path>.<any extension>:
//   .json .txt .csv .xml .bytes -> TextAsset;  .prefab -> a GameObject template (Instantiate it to use it);
//   an art type (Sprite, Texture2D, AudioClip, Material, Font, ...) with no file -> a blank placeholder named
//   after the path's last segment; anything else missing -> null.
//
// The .prefab plain form: one object a line, two spaces of indent per child level:
//   Name: ComponentType ComponentType field=value field=value
// - "Name" is everything before the first ':'; a line may hold just "Name:" (or "Name").
// - Component types by simple name (or full name) from any loaded assembly. "RectTransform" makes the
//   object's transform a RectTransform; children of a RectTransform get one too.
// - field=value sets a field or settable property of the component written before it (falling back to the
//   object's other components and its transform, e.g. localPosition=(1,2,0) sizeDelta=(100,40)).
//   Before any component: active=false, tag="Player", layer=5 set the GameObject.
//   A dotted name (data.count=3) goes into a nested serializable class.
// - value: a number, true/false, an enum name, "a string" (\" \\ \n escapes), null, (x,y[,z[,w]]) for
//   vectors/colours/rects, [a, b, c] for arrays and lists,
//   @path for another asset (Resources.Load(path, field type); a prefab for GameObject/Component fields),
//   #Root/Child/Grandchild for an object of this same file (path of names from a top-level line),
//   {field=value field=value} for a plain serializable class or struct (e.g. a list element);
//   the field type picks the GameObject, its transform or its component of that type.
// - Lines starting with // are comments.
// After building, every serialized UnityEngine.Object field that the file does not set gets a blank
// placeholder: a child object named after the field carrying that component (filled the same way, two
// levels deep at most, never a type already being filled above), or a blank asset named after the field.
// Arrays and lists start empty, strings "", plain [Serializable] classes are created. field=null keeps a null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;
		readonly byte[] m_Bytes;

		public TextAsset() { m_Text = ""; m_Bytes = new byte[0]; }
		internal TextAsset(string name, string text, byte[] bytes) { m_Name = name; m_Text = text; m_Bytes = bytes; }

		public string text { get { return m_Text; } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return m_Text; }
	}

	public static class Resources
	{
		static readonly string[] s_TextExt = { ".json", ".txt", ".csv", ".xml", ".bytes" };
		static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg", ".psd", ".tga" };
		static readonly string[] s_AudioExt = { ".mp3", ".wav", ".ogg" };
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly HashSet<string> s_Loading = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		internal static void Reset() { s_Cache.Clear(); s_Loading.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string file = FindFile(path, type);
			string ext = file == null ? "" : Path.GetExtension(file).ToLowerInvariant();
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (ext == ".prefab")
			{
				GameObject go = (GameObject)Cached(file, () => PlainAsset.LoadPrefab(file, s_Loading));
				if (go == null || type.IsAssignableFrom(typeof(GameObject))) return go;
				return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
			}
			if (Array.IndexOf(s_TextExt, ext) >= 0 && type.IsAssignableFrom(typeof(TextAsset)))
				return Cached(file, () => new TextAsset(last, File.ReadAllText(file, Encoding.UTF8), File.ReadAllBytes(file)));
			if (type == typeof(Object) && Array.IndexOf(s_ImageExt, ext) >= 0) type = typeof(Texture2D);
			if (type == typeof(Object) && Array.IndexOf(s_AudioExt, ext) >= 0) type = typeof(AudioClip);
			if (!PlainAsset.IsArtType(type)) return null;
			return Cached("art:" + path + "|" + type.FullName, () => PlainAsset.Placeholder(type, last));
		}

		static Object Cached(string key, Func<Object> make)
		{
			Object o;
			if (s_Cache.TryGetValue(key, out o) && !Object.IsNull(o)) return o;
			o = make();
			if (o != null) s_Cache[key] = o;
			return o;
		}

		static string FindFile(string path, Type type)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string dir = Path.Combine(EngineHost.ResourcesRoot, Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			List<string> files = new List<string>();
			foreach (string f in Directory.GetFiles(dir))
				if (!f.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) files.Add(f);
			files.Sort((a, b) => (Path.GetFileNameWithoutExtension(b) == name).CompareTo(Path.GetFileNameWithoutExtension(a) == name));
			bool wantsText = type == typeof(TextAsset), wantsPrefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			foreach (string f in files)
			{
				string ext = Path.GetExtension(f).ToLowerInvariant();
				if (ext == ".prefab") { if (!wantsText) return f; continue; }
				if (wantsPrefab) continue;
				if (Array.IndexOf(s_TextExt, ext) >= 0 ? type.IsAssignableFrom(typeof(TextAsset)) : !wantsText) return f;
			}
			return null;
		}

		// Nothing is held beyond what the game references, so there is nothing to free.
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}

		// The asset leaves the cache; a later Load gives a fresh one, as after Unity reloads it.
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>>(s_Cache))
				if (ReferenceEquals(kv.Value, assetToUnload)) s_Cache.Remove(kv.Key);
		}
	}

	internal static class PlainAsset
	{
		const int MaxPlaceholderDepth = 2;
		static Dictionary<string, Type> s_Types;
		static int s_TypesFrom;

		sealed class Node
		{
			public string Name;
			public GameObject Go;
			public Node Parent;
			public readonly List<Node> Children = new List<Node>();
		}

		sealed class BuildState
		{
			public string File;
			public readonly List<Node> Tops = new List<Node>();
			public readonly List<Action> Deferred = new List<Action>();
			public bool Resolving;      // the objects are all built: a #reference (also inside a struct element) is set at once
			public readonly List<KeyValuePair<Component, HashSet<string>>> Built = new List<KeyValuePair<Component, HashSet<string>>>();
		}

		internal static bool IsArtType(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !typeof(Component).IsAssignableFrom(t)
				&& t != typeof(GameObject) && t != typeof(TextAsset) && !t.IsAbstract;
		}

		internal static Object Placeholder(Type t, string name)
		{
			Object o = (Object)Cloner.New(t);
			o.m_Name = name;
			return o;
		}

		internal static GameObject LoadPrefab(string file, HashSet<string> loading)
		{
			if (!loading.Add(file)) { Debug.LogWarning("Prefab " + file + " refers to itself"); return null; }
			try
			{
				List<GameObject> roots = Build(file);
				if (roots.Count > 1) Debug.LogWarning("Prefab " + file + " has " + roots.Count + " top-level objects; the first is used");
				return roots.Count > 0 ? roots[0] : null;
			}
			finally { loading.Remove(file); }
		}

		// Builds the file's top-level objects as templates (outside the world, no messages yet).
		internal static List<GameObject> Build(string file)
		{
			BuildState st = new BuildState { File = file };
			List<Node> stack = new List<Node>();
			int lineNo = 0;
			foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
			{
				lineNo++;
				string line = raw.TrimEnd();
				string body = line.TrimStart(' ');
				if (body.Length == 0 || body.StartsWith("//")) continue;
				int depth = Math.Min((line.Length - body.Length) / 2, stack.Count);
				stack.RemoveRange(depth, stack.Count - depth);
				int colon = body.IndexOf(':');
				Node node = new Node { Name = (colon < 0 ? body : body.Substring(0, colon)).Trim(), Parent = depth > 0 ? stack[depth - 1] : null };
				List<string> tokens = Tokenize(colon < 0 ? "" : body.Substring(colon + 1));
				node.Go = new GameObject(node.Name, true);
				if (node.Parent != null)
				{
					if (node.Parent.Go.m_Transform is RectTransform || tokens.Contains("RectTransform")) Core.UseRectTransform(node.Go);
					node.Go.m_Transform.m_Parent = node.Parent.Go.m_Transform;
					node.Parent.Go.m_Transform.m_Children.Add(node.Go.m_Transform);
					node.Parent.Children.Add(node);
				}
				else st.Tops.Add(node);
				stack.Add(node);
				ApplyLine(st, node, tokens, lineNo);
			}
			st.Resolving = true;
			for (int i = 0; i < st.Deferred.Count; i++) st.Deferred[i]();
			foreach (KeyValuePair<Component, HashSet<string>> kv in st.Built)
				Fill(kv.Key, kv.Value, kv.Key.m_GameObject, 0, new List<Type> { kv.Key.GetType() });
			return st.Tops.ConvertAll(n => n.Go);
		}

		static void ApplyLine(BuildState st, Node node, List<string> tokens, int lineNo)
		{
			GameObject go = node.Go;
			Component current = null;
			foreach (string token in tokens)
			{
				int eq = token.IndexOf('=');
				if (eq <= 0)
				{
					Type t = FindType(token);
					if (t == null) { Debug.LogWarning(st.File + ":" + lineNo + ": unknown component type " + token); continue; }
					current = go.GetComponent(t) != null && typeof(Transform).IsAssignableFrom(t) ? go.GetComponent(t) : Core.AddComponent(go, t);
					if (current != null && !(current is Transform)) st.Built.Add(new KeyValuePair<Component, HashSet<string>>(current, new HashSet<string>()));
					continue;
				}
				string key = token.Substring(0, eq), value = token.Substring(eq + 1);
				if (current == null && SetGameObject(go, key, value)) continue;
				List<Component> targets = new List<Component>();
				if (current != null) targets.Add(current);
				targets.AddRange(go.m_Components.FindAll(c => c != current));
				bool done = false;
				try
				{
					foreach (Component c in targets)
						if (SetMember(st, c, key, value)) { done = true; MarkSet(st, c, key); break; }
					if (!done && !SetGameObject(go, key, value)) Debug.LogWarning(st.File + ":" + lineNo + ": no field '" + key + "' on " + node.Name);
				}
				catch (Exception e) { Debug.LogWarning(st.File + ":" + lineNo + ": " + key + "=" + value + ": " + e.Message); }
			}
		}

		static void MarkSet(BuildState st, Component c, string key)
		{
			foreach (KeyValuePair<Component, HashSet<string>> kv in st.Built)
				if (kv.Key == (object)c) kv.Value.Add(key.Split('.')[0]);
		}

		static bool SetGameObject(GameObject go, string key, string value)
		{
			switch (key)
			{
				case "active": go.m_ActiveSelf = bool.Parse(value); return true;
				case "tag": go.tag = Unquote(value); return true;
				case "layer": go.layer = int.Parse(value, CultureInfo.InvariantCulture); return true;
				default: return false;
			}
		}

		static bool SetMember(BuildState st, object target, string path, string value)
		{
			string[] parts = path.Split('.');
			for (int i = 0; i < parts.Length; i++)
			{
				MemberInfo m = FindMember(target.GetType(), parts[i]);
				if (m == null) return false;
				Type mt = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
				if (i < parts.Length - 1)
				{
					object inner = Get(m, target);
					if (inner == null) { if (mt.IsValueType || mt.IsAbstract) return false; inner = Cloner.New(mt); Set(m, target, inner); }
					if (inner.GetType().IsValueType) return false;
					target = inner;
					continue;
				}
				object owner = target;
				if (value.Contains("#") && !st.Resolving)
					st.Deferred.Add(() =>
					{
						try { Set(m, owner, Convert(st, value, mt)); }
						catch (Exception e) { Debug.LogWarning(st.File + ": " + path + "=" + value + ": " + e.Message); }
					});
				else
					Set(m, owner, Convert(st, value, mt));
			}
			return true;
		}

		static MemberInfo FindMember(Type type, string name)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, all);
				if (f != null && !f.IsInitOnly) return f;
				PropertyInfo p = t.GetProperty(name, all);
				if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
			}
			return null;
		}

		static object Get(MemberInfo m, object o) { return m is FieldInfo ? ((FieldInfo)m).GetValue(o) : ((PropertyInfo)m).GetValue(o); }
		static void Set(MemberInfo m, object o, object v)
		{
			try { if (m is FieldInfo) ((FieldInfo)m).SetValue(o, v); else ((PropertyInfo)m).SetValue(o, v); }
			catch (Exception e) { Debug.LogWarning("Cannot set " + m.Name + ": " + (e.InnerException ?? e).Message); }
		}

		internal static object Convert(string value, Type t) { return Convert(null, value, t); }

		static object Convert(BuildState st, string value, Type t)
		{
			value = value.Trim();
			if (value == "null") return null;
			if (t == typeof(string) || (t == typeof(object) && value.StartsWith("\""))) return Unquote(value);
			if (value.StartsWith("@")) return Resources.Load(value.Substring(1), t);
			if (value.StartsWith("#") && st != null) return Resolve(st, value.Substring(1), t);
			if (t == typeof(bool)) return bool.Parse(value);
			if (t.IsEnum) return Enum.Parse(t, value.Replace('|', ','), true);
			if (t.IsPrimitive) return System.Convert.ChangeType(double.Parse(value, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
			if (t == typeof(decimal)) return decimal.Parse(value, CultureInfo.InvariantCulture);
			Type element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (element != null)
			{
				List<string> items = Split(value.Trim('[', ']'));
				IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < items.Count; i++)
				{
					object v = Convert(st, items[i], element);
					if (t.IsArray) list[i] = v; else list.Add(v);
				}
				return list;
			}
			if (value.StartsWith("{"))
			{
				object o = Cloner.New(t);
				foreach (string pair in Tokenize(value.Substring(1, value.Length - 2)))
				{
					int eq = pair.IndexOf('=');
					if (eq < 0 || !SetMember(st, o, pair.Substring(0, eq), pair.Substring(eq + 1)))
						throw new FormatException("no field '" + pair + "' on " + t.Name);
				}
				return o;
			}
			if (t.IsValueType)
			{
				List<string> nums = Split(value.Trim('(', ')'));
				foreach (ConstructorInfo c in t.GetConstructors())
				{
					ParameterInfo[] ps = c.GetParameters();
					if (ps.Length != nums.Count || !Array.TrueForAll(ps, p => p.ParameterType.IsPrimitive)) continue;
					object[] args = new object[ps.Length];
					for (int i = 0; i < ps.Length; i++) args[i] = System.Convert.ChangeType(double.Parse(nums[i], CultureInfo.InvariantCulture), ps[i].ParameterType, CultureInfo.InvariantCulture);
					return c.Invoke(args);
				}
			}
			throw new FormatException("cannot read '" + value + "' as " + t.Name);
		}

		static Object Resolve(BuildState st, string path, Type t)
		{
			string[] parts = path.Split('/');
			Node n = st.Tops.Find(x => x.Name == parts[0]);
			for (int i = 1; n != null && i < parts.Length; i++) n = n.Children.Find(x => x.Name == parts[i]);
			if (n == null) { Debug.LogWarning(st.File + ": no object #" + path); return null; }
			if (t.IsAssignableFrom(typeof(GameObject))) return n.Go;
			return typeof(Component).IsAssignableFrom(t) ? n.Go.GetComponent(t) : null;
		}

		static string Unquote(string s)
		{
			if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"') return s;
			StringBuilder b = new StringBuilder();
			for (int i = 1; i < s.Length - 1; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length - 1) { c = s[++i]; if (c == 'n') c = '\n'; else if (c == 't') c = '\t'; }
				b.Append(c);
			}
			return b.ToString();
		}

		// Splits on whitespace (or on commas) outside quotes, brackets and parentheses.
		static List<string> Tokenize(string s) { return SplitOn(s, ' '); }
		static List<string> Split(string s) { return SplitOn(s, ','); }
		static List<string> SplitOn(string s, char sep)
		{
			List<string> r = new List<string>();
			StringBuilder cur = new StringBuilder();
			int nest = 0;
			bool quoted = false;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (quoted) { if (c == '\\' && i + 1 < s.Length) { cur.Append(c).Append(s[++i]); continue; } if (c == '"') quoted = false; }
				else if (c == '"') quoted = true;
				else if (c == '[' || c == '(' || c == '{') nest++;
				else if (c == ']' || c == ')' || c == '}') nest--;
				else if (nest == 0 && (c == sep || (sep == ' ' && c == '\t')))
				{
					if (cur.ToString().Trim().Length > 0) r.Add(cur.ToString().Trim());
					cur.Clear();
					continue;
				}
				cur.Append(c);
			}
			if (cur.ToString().Trim().Length > 0) r.Add(cur.ToString().Trim());
			return r;
		}

		internal static Type FindType(string name)
		{
			Type found;
			int count = AppDomain.CurrentDomain.GetAssemblies().Length;
			if (s_Types == null || (!s_Types.TryGetValue(name, out found) && count != s_TypesFrom))
			{
				LoadReferences();
				s_Types = new Dictionary<string, Type>();
				Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
				s_TypesFrom = all.Length;
				foreach (Assembly a in all)
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, x => x != null); }
					foreach (Type t in types)
					{
						if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericTypeDefinition) continue;
						s_Types[t.FullName] = t;
						Type had;
						if (!s_Types.TryGetValue(t.Name, out had) || (had.Namespace != null && t.Namespace == null)) s_Types[t.Name] = t;
					}
				}
			}
			return s_Types.TryGetValue(name, out found) ? found : null;
		}

		static bool IsFramework(string n) { return n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit") || n == "netstandard" || n == "mscorlib"; }

		// The game's assembly may not be loaded yet when the first scene is built.
		static void LoadReferences()
		{
			Queue<Assembly> todo = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			HashSet<string> seen = new HashSet<string>();
			while (todo.Count > 0)
			{
				Assembly a = todo.Dequeue();
				if (IsFramework(a.GetName().Name) || !seen.Add(a.GetName().Name)) continue;
				foreach (AssemblyName r in a.GetReferencedAssemblies())
					if (!IsFramework(r.Name) && !seen.Contains(r.Name))
						try { todo.Enqueue(Assembly.Load(r)); } catch (Exception) { }
			}
		}

		// ---------- blank placeholders for what the file leaves unset ----------
		static void Fill(object target, HashSet<string> set, GameObject go, int depth, List<Type> chain)
		{
			foreach (FieldInfo f in new List<FieldInfo>(Cloner.SerializedFields(target.GetType())))
			{
				if (set != null && set.Contains(f.Name)) continue;
				object v = f.GetValue(target);
				if (v == null) v = Blank(f.FieldType, f.Name, go, depth, chain);
				else if (Cloner.IsPlainSerializable(v.GetType()) && !chain.Contains(v.GetType())) { Fill(v, null, go, depth, new List<Type>(chain) { v.GetType() }); continue; }
				else continue;
				if (v != null) f.SetValue(target, v);
			}
		}

		static object Blank(Type t, string name, GameObject go, int depth, List<Type> chain)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				if (depth >= MaxPlaceholderDepth || t.IsAbstract || chain.Contains(t)) return null;
				GameObject child = new GameObject(name, true);
				if (go.m_Transform is RectTransform) Core.UseRectTransform(child);
				child.m_Transform.m_Parent = go.m_Transform;
				go.m_Transform.m_Children.Add(child.m_Transform);
				if (t == typeof(GameObject)) return child;
				Component c = Core.AddComponent(child, t);
				if (c != null && !(c is Transform)) Fill(c, null, child, depth + 1, new List<Type>(chain) { t });
				return c;
			}
			if (IsArtType(t)) return Placeholder(t, name);
			if (Cloner.IsPlainSerializable(t) && !chain.Contains(t))
			{
				object o = Cloner.New(t);
				Fill(o, null, go, depth, new List<Type>(chain) { t });
				return o;
			}
			return null;
		}
	}
}
