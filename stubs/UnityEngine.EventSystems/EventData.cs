// Stand-in for UnityEngine.EventSystems (engine stand-in): BaseEventData, PointerEventData, RaycastResult.
namespace UnityEngine.EventSystems
{
	public abstract class AbstractEventData
	{
		protected bool m_Used;

		public virtual bool used
		{
			get { return m_Used; }
		}

		public virtual void Use()
		{
			m_Used = true;
		}

		public virtual void Reset()
		{
			m_Used = false;
		}
	}

	public class BaseEventData : AbstractEventData
	{
		private readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}

		public GameObject selectedObject
		{
			get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
			set
			{
				if (m_EventSystem != null)
					m_EventSystem.SetSelectedGameObject(value);
			}
		}
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public BaseRaycaster module;
		public float distance;
		public Vector3 worldPosition;
		public Vector2 screenPosition;

		public bool isValid
		{
			get { return module != null && gameObject != null; }
		}

		public void Clear()
		{
			gameObject = null;
			module = null;
			distance = 0;
			worldPosition = Vector3.zero;
			screenPosition = Vector2.zero;
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject rawPointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public RaycastResult pointerPressRaycast { get; set; }
		public bool eligibleForClick { get; set; }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public float clickTime { get; set; }
		public int clickCount { get; set; }
		public Vector2 scrollDelta { get; set; }
		public bool dragging { get; set; }
		public InputButton button { get; set; }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
			pointerId = -1;
			eligibleForClick = false;
		}

		public Camera enterEventCamera
		{
			get { return pointerCurrentRaycast.module == null ? null : pointerCurrentRaycast.module.eventCamera; }
		}

		public Camera pressEventCamera
		{
			get { return pointerPressRaycast.module == null ? null : pointerPressRaycast.module.eventCamera; }
		}
	}
}
