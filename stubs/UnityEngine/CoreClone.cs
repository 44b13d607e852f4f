// Stand-in for UnityEngine (engine stand-in): Instantiate — hierarchy cloning with Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Assembly s_Engine = typeof(Object).Assembly;
		static readonly Dictionary<Type, bool> s_Serializable = new Dictionary<Type, bool>();
		static readonly object Skip = new object();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
			if (src == null) return original.CloneAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, map);
			root.m_Name = src.m_Name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map)
			{
				Component from = kv.Key as Component;
				if (from != null && !(from is Transform)) CopyComponent(from, (Component)kv.Value, map);
			}
			Core.MakeWorld(root);
			if (!Object.IsNull(parent)) root.m_Transform.SetParent(parent, worldStays);
			if (position.HasValue)
			{
				root.m_Transform.position = position.Value;
				root.m_Transform.rotation = rotation.Value;
			}
			if (root.activeInHierarchy) Core.Activate(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.m_Name, true);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.m_ActiveSelf;
			Transform st = src.m_Transform;
			if (st is RectTransform)
			{
				Core.UseRectTransform(go);
				RectTransform s = (RectTransform)st, d = (RectTransform)go.m_Transform;
				d.m_AnchorMin = s.m_AnchorMin; d.m_AnchorMax = s.m_AnchorMax; d.m_Pivot = s.m_Pivot; d.m_SizeDelta = s.m_SizeDelta;
			}
			Transform dt = go.m_Transform;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			map[src] = go;
			map[st] = dt;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = Core.CreateComponent(c.GetType());
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.m_Children)
			{
				Transform ct = CloneTree(child.m_GameObject, map).m_Transform;
				ct.m_Parent = dt;
				dt.m_Children.Add(ct);
			}
			return go;
		}

		static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
		{
			CopyFields(from, to, from.GetType(), map, 0);
			Behaviour b = from as Behaviour;
			if (b != null) ((Behaviour)to).m_Enabled = b.m_Enabled;
		}

		// Engine types (this assembly) keep all their state but what is [NonSerialized]; game types keep their
		// serialized fields, as Unity does.
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == s_Engine;
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (engine ? f.IsNotSerialized : !IsSerializedField(f)) continue;
					object v = CopyValue(f.GetValue(from), map, depth);
					if (v != Skip) f.SetValue(to, v);
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null stays null in the copy here, while Unity's serializer gives a null field of a
			// plain serializable class a new default instance in the clone.
			if (v == null) return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Delegate || depth > 8) return Skip;
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, depth + 1); if (e == Skip) return Skip; r.SetValue(e, i); }
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) { object e = CopyValue(item, map, depth + 1); if (e == Skip) return Skip; r.Add(e); }
				return r;
			}
			if (!IsPlainSerializable(t)) return Skip;
			object copy = New(t);
			CopyFields(v, copy, t, map, depth + 1);
			return copy;
		}

		internal static object New(Type t)
		{
			ConstructorInfo c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return c != null ? c.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		// ---------- Unity's serialization rules ----------
		internal static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return IsSerializableType(f.FieldType);
		}

		internal static bool IsPlainSerializable(Type t)
		{
			return !t.IsAbstract && !t.IsInterface && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& (t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System");
		}

		internal static bool IsSerializableType(Type t)
		{
			bool ok;
			if (s_Serializable.TryGetValue(t, out ok)) return ok;
			s_Serializable[t] = false;
			// Any struct from a UnityEngine namespace counts as serialized in this stub, while
			// Unity serializes only the engine structs it supports, such as Vector3 or Color.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) ok = true;
			else if (t.IsArray) ok = t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ok = IsElement(t.GetGenericArguments()[0]);
			else if (t.IsValueType) ok = (t.Namespace ?? "").StartsWith("UnityEngine") || IsPlainSerializableStruct(t);
			else ok = IsPlainSerializable(t);
			return s_Serializable[t] = ok;
		}

		static bool IsPlainSerializableStruct(Type t) { return (t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System"); }
		static bool IsElement(Type t) { return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t); }

		// Serialized fields of a component or plain class, base types included, engine base classes excluded.
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (IsSerializedField(f)) yield return f;
		}
	}
}
