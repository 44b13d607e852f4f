// Stand-in for UnityEngine.UI (engine stand-in): ScrollRect; dragging moves the content with the pointer.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[SerializeField] private RectTransform m_Content;
		[SerializeField] private bool m_Horizontal = true;
		[SerializeField] private bool m_Vertical = true;

		private Vector2 m_PointerStartLocalCursor;
		private Vector2 m_ContentStartPosition;
		private bool m_Dragging;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }

		private RectTransform viewRect
		{
			get { return GetComponent<RectTransform>(); }
		}

		// The camera the press was seen through; with none reported, the camera of this canvas.
		private Camera EventCamera(PointerEventData eventData)
		{
			Camera cam = eventData.pressEventCamera;
			if (cam != null)
				return cam;
			Canvas canvas = GetComponentInParent<Canvas>();
			if (canvas == null)
				return null;
			canvas = canvas.rootCanvas;
			if (canvas.renderMode == RenderMode.ScreenSpaceOverlay || (canvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.worldCamera == null))
				return null;
			return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
		}

		private bool CanDrag(PointerEventData eventData)
		{
			return eventData.button == PointerEventData.InputButton.Left && IsActive() && m_Content != null && viewRect != null;
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (!CanDrag(eventData))
				return;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, EventCamera(eventData), out m_PointerStartLocalCursor);
			m_ContentStartPosition = m_Content.anchoredPosition;
			m_Dragging = true;
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			m_Dragging = false;
		}

		// The content follows the pointer from where the drag began, on the enabled axes only.
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || !CanDrag(eventData))
				return;
			Vector2 localCursor;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, EventCamera(eventData), out localCursor))
				return;
			Vector2 position = m_ContentStartPosition + (localCursor - m_PointerStartLocalCursor);
			Vector2 current = m_Content.anchoredPosition;
			if (!m_Horizontal)
				position.x = current.x;
			if (!m_Vertical)
				position.y = current.y;
			m_Content.anchoredPosition = position;
		}
	}
}
