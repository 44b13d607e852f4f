// Stand-in for UnityEngine.UI (engine stand-in): ScrollRect; dragging moves the content with the pointer.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[SerializeField] private RectTransform m_Content;

		private Vector2 m_PointerStartLocalCursor;
		private Vector2 m_ContentStartPosition;
		private bool m_Dragging;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }

		private RectTransform viewRect
		{
			get { return GetComponent<RectTransform>(); }
		}

		// The camera this canvas is seen through; none for an overlay canvas.
		private Camera EventCamera()
		{
			Canvas canvas = GetComponentInParent<Canvas>();
			if (canvas == null)
				return null;
			canvas = canvas.rootCanvas;
			if (canvas.renderMode == RenderMode.ScreenSpaceOverlay || (canvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.worldCamera == null))
				return null;
			return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
		}

		private bool CanDrag()
		{
			return IsActive() && m_Content != null && viewRect != null;
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			// Unity's ScrollRect begins a drag only for the left pointer button; this stub starts
			// one for any button.
			if (!CanDrag())
				return;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, EventCamera(), out m_PointerStartLocalCursor);
			m_ContentStartPosition = m_Content.anchoredPosition;
			m_Dragging = true;
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			m_Dragging = false;
		}

		// The content follows the pointer from where the drag began.
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || !CanDrag())
				return;
			Vector2 localCursor;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, EventCamera(), out localCursor))
				return;
			// The content follows the pointer with no bounds, elasticity or inertia here; Unity's
			// ScrollRect also applies its movement type and content limits.
			m_Content.anchoredPosition = m_ContentStartPosition + (localCursor - m_PointerStartLocalCursor);
		}
	}
}
