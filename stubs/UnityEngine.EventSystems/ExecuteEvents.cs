// Stand-in for UnityEngine.EventSystems (engine stand-in): ExecuteEvents, delivering an event to the handlers on an object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<ISelectHandler> selectHandler { get { return (h, d) => h.OnSelect(d); } }
		public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, d) => h.OnDeselect(d); } }

		// Calls functor on every component of target that implements T (a Behaviour only while active
		// and enabled); true when there was at least one.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = new List<T>();
			if (target == null || !target.activeInHierarchy)
				return false;
			foreach (Component component in target.GetComponents<Component>())
			{
				Behaviour behaviour = component as Behaviour;
				if (component is T && (behaviour == null || behaviour.isActiveAndEnabled))
					handlers.Add((T)(object)component);
			}
			foreach (T handler in handlers)
			{
				try
				{
					functor(handler, eventData);
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handlers.Count > 0;
		}
	}
}
