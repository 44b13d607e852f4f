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
	}

	public class BaseEventData : AbstractEventData
	{
		private readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public BaseRaycaster module;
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
		public GameObject pointerDrag { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public RaycastResult pointerPressRaycast { get; set; }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public int clickCount { get; set; }
		public InputButton button { get; set; }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
			pointerId = -1;
		}

		// The camera of the raycaster that saw the press; none when no raycaster reported it.
		public Camera pressEventCamera
		{
			get { return pointerPressRaycast.module == null ? null : pointerPressRaycast.module.eventCamera; }
		}
	}
}
