// Stand-in for UnityEngine (engine stand-in): Transform (hierarchy, local and world placement) and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		protected internal Transform() { }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}
		/// <summary>
		/// Enumerates a copy of the children taken at the start, unlike Unity, whose enumerator
		/// reads the live child list, so a child moved away during a loop here is still visited.
		/// </summary>
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t.m_Children.Find(c => c.m_GameObject.m_Name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (Object.IsNull(parent)) parent = null;
			if (parent == m_Parent) return;
			for (Transform t = parent; t != null; t = t.m_Parent)
				if (t == this) { Debug.LogError("Cannot make " + name + " a child of its own child " + parent.name); return; }
			if (parent != null && parent.m_GameObject.m_Asset != m_GameObject.m_Asset)
			{
				Debug.LogError("Setting the parent of a transform across a prefab asset and the scene is not allowed (" + name + ")");
				return;
			}
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool wasActive = m_GameObject.activeInHierarchy;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null) parent.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				m_LocalScale = parent == null ? ws : Div(ws, parent.lossyScale);
			}
			Core.ActiveChanged(m_GameObject, wasActive);
		}

		internal List<Transform> Siblings()
		{
			if (m_Parent != null) return m_Parent.m_Children;
			return Core.Objects.FindAll(g => g.m_Transform.m_Parent == null).ConvertAll(g => g.m_Transform);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetSiblingIndex(int index)
		{
			List<Transform> sib = Siblings();
			index = Math.Max(0, Math.Min(index, sib.Count - 1));
			if (m_Parent != null)
			{
				sib.Remove(this);
				sib.Insert(index, this);
			}
			else if (!m_GameObject.m_Asset && sib[index] != this)
			{
				GameObject at = sib[index].m_GameObject;
				Core.Objects.Remove(m_GameObject);
				int i = Core.Objects.IndexOf(at);
				Core.Objects.Insert(index < sib.IndexOf(this) ? i : i + 1, m_GameObject);
			}
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

		public Vector3 TransformPoint(Vector3 p)
		{
			for (Transform t = this; t != null; t = t.m_Parent)
				p = t.m_LocalPosition + t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, p);
			return p;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
		}

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 m_SizeDelta = Vector2.zero;

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		// Local position of the anchor reference point inside the parent's rect.
		Vector2 AnchorReference()
		{
			RectTransform p = m_Parent as RectTransform;
			if (p == null) return Vector2.zero;
			Vector2 ps = p.Size();
			return new Vector2(ps.x * (m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x - p.m_Pivot.x),
				ps.y * (m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y - p.m_Pivot.y));
		}
		Vector2 Size()
		{
			RectTransform p = m_Parent as RectTransform;
			Vector2 ps = p != null ? p.Size() : Vector2.zero;
			return new Vector2(m_SizeDelta.x + ps.x * (m_AnchorMax.x - m_AnchorMin.x), m_SizeDelta.y + ps.y * (m_AnchorMax.y - m_AnchorMin.y));
		}

		public Vector2 anchoredPosition
		{
			get { Vector2 r = AnchorReference(); return new Vector2(m_LocalPosition.x - r.x, m_LocalPosition.y - r.y); }
			set { Vector2 r = AnchorReference(); m_LocalPosition = new Vector3(r.x + value.x, r.y + value.y, m_LocalPosition.z); }
		}
		public Rect rect { get { Vector2 s = Size(); return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y); } }
	}
}
