// Stand-in for UnityEngine.EventSystems (engine stand-in): BaseEventData and PointerEventData (the pointer's screen position).
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		// The event system is not kept: nothing reads it back from the event.
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}
}
