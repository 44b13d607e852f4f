// Stand-in for UnityEngine.EventSystems (engine stand-in): ExecuteEvents, delivering an event to the handlers on an object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			if ((data as T) == null)
				throw new System.ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data.GetType(), typeof(T)));
			return data as T;
		}

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d)); } }
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d)); } }
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d)); } }
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d)); } }
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d)); } }
		public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get { return (h, d) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(d)); } }
		public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d)); } }
		public static EventFunction<IDragHandler> dragHandler { get { return (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d)); } }
		public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d)); } }
		public static EventFunction<IDropHandler> dropHandler { get { return (h, d) => h.OnDrop(ValidateEventData<PointerEventData>(d)); } }
		public static EventFunction<ISelectHandler> selectHandler { get { return (h, d) => h.OnSelect(d); } }
		public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, d) => h.OnDeselect(d); } }
		public static EventFunction<IScrollHandler> scrollHandler { get { return (h, d) => h.OnScroll(ValidateEventData<PointerEventData>(d)); } }

		// The components of target that implement T and would receive the event: a Behaviour only
		// while it is active and enabled.
		private static List<T> GetHandlers<T>(GameObject target) where T : IEventSystemHandler
		{
			List<T> handlers = new List<T>();
			if (target == null || !target.activeInHierarchy)
				return handlers;
			foreach (Component component in target.GetComponents<Component>())
			{
				if (!(component is T))
					continue;
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null && !behaviour.isActiveAndEnabled)
					continue;
				handlers.Add((T)(object)component);
			}
			return handlers;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
		{
			return GetHandlers<T>(go).Count > 0;
		}

		// Calls functor on every handler of T on target; true when there was at least one.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = GetHandlers<T>(target);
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

		// The first object from root up its parents that has a handler of T, or null.
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			if (root == null)
				return null;
			Transform t = root.transform;
			while (t != null)
			{
				if (CanHandleEvent<T>(t.gameObject))
					return t.gameObject;
				t = t.parent;
			}
			return null;
		}

		// Executes on the first object from root up its parents that handles T; returns that object.
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			GameObject handlerObject = GetEventHandler<T>(root);
			if (handlerObject != null)
				Execute(handlerObject, eventData, callbackFunction);
			return handlerObject;
		}
	}
}
