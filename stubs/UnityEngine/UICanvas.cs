// Stand-in for UnityEngine (engine stand-in): Canvas, CanvasGroup and RenderMode (UI canvas state; nothing is drawn).
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		[SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
		// Not a serialized field, so a built prefab or scene gets no blank camera for it (Instantiate
		// still copies it); set it with worldCamera.
		private Camera m_Camera;
		[SerializeField] private string m_SortingLayerName = "Default";
		[SerializeField] private int m_SortingOrder;

		public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
		public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

		// The topmost canvas among this one and the canvases above it.
		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				Transform t = transform.parent;
				while (t != null)
				{
					Canvas c = t.GetComponent<Canvas>();
					if (c != null)
						root = c;
					t = t.parent;
				}
				return root;
			}
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] private float m_Alpha = 1f;
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private bool m_BlocksRaycasts = true;
		[SerializeField] private bool m_IgnoreParentGroups;

		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
		public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }
	}
}
