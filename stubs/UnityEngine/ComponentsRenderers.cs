// Stand-in for UnityEngine (engine stand-in): Renderer, SpriteRenderer, MeshRenderer, TrailRenderer and TextMesh (state only, nothing drawn).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] sharedMaterialList = new Material[0];
		private Material instancedMaterial;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		public Material sharedMaterial
		{
			get { return sharedMaterialList.Length > 0 ? sharedMaterialList[0] : null; }
			set { sharedMaterialList = new Material[] { value }; instancedMaterial = null; }
		}

		public Material[] materials
		{
			get { return (Material[])sharedMaterialList.Clone(); }
			set { sharedMaterialList = value != null ? (Material[])value.Clone() : new Material[0]; instancedMaterial = null; }
		}

		// As in Unity, the first read gives this renderer its own copy of the shared material; a
		// renderer with no material at all gets a blank one.
		public Material material
		{
			get
			{
				if (instancedMaterial == null)
				{
					Material source = sharedMaterial;
					instancedMaterial = new Material(source);
					instancedMaterial.name = (source != null ? source.name : "Default-Material") + " (Instance)";
					if (sharedMaterialList.Length == 0) sharedMaterialList = new Material[1];
					sharedMaterialList[0] = instancedMaterial;
				}
				return instancedMaterial;
			}
			set { sharedMaterial = value; instancedMaterial = value; }
		}

		// World bounds of what is drawn: blank art has no size, so a point at the object's position
		// unless the renderer knows a size of its own.
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 scale = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				return new Bounds(transform.position + Vector3.Scale(LocalCenter(), s), Vector3.Scale(LocalSize(), scale));
			}
		}

		internal virtual Vector3 LocalCenter() { return Vector3.zero; }
		internal virtual Vector3 LocalSize() { return Vector3.zero; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		internal override Vector3 LocalCenter() { return sprite != null ? sprite.bounds.center : Vector3.zero; }
		internal override Vector3 LocalSize() { return sprite != null ? sprite.bounds.size : Vector3.zero; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; }
	}
}
