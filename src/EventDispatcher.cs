using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Passes game events to the listeners registered for them. Listeners of special missions are kept
/// apart from the others, so removing one kind leaves the other registered. A listener is known by
/// the object its callback belongs to: removing with a new lambda of the same object removes the
/// one that object registered for that event.
/// </summary>
public class EventDispatcher : MonoBehaviour
{
	private static EventDispatcher instance;

	private readonly Dictionary<EventID, List<Action<Component, object>>> listeners = new Dictionary<EventID, List<Action<Component, object>>>();
	private readonly Dictionary<EventID, List<Action<Component, object>>> specialListeners = new Dictionary<EventID, List<Action<Component, object>>>();

	/// <summary>
	/// The dispatcher lives on its own object, kept across scene loads like the missions that
	/// listen to it.
	/// </summary>
	public static EventDispatcher Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("EventDispatcher");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<EventDispatcher>();
			}
			return instance;
		}
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void RegisterListener(EventID eventID, Action<Component, object> callback, bool isSpecial = false)
	{
		Dictionary<EventID, List<Action<Component, object>>> table = isSpecial ? specialListeners : listeners;
		List<Action<Component, object>> list;
		if (!table.TryGetValue(eventID, out list))
		{
			list = new List<Action<Component, object>>();
			table.Add(eventID, list);
		}
		list.Add(callback);
	}

	public void RemoveListener(EventID eventID, Action<Component, object> callback, bool isSpecial = false)
	{
		Dictionary<EventID, List<Action<Component, object>>> table = isSpecial ? specialListeners : listeners;
		List<Action<Component, object>> list;
		if (!table.TryGetValue(eventID, out list))
		{
			return;
		}
		list.RemoveAll(listener => listener == callback || (callback.Target != null && listener.Target == callback.Target));
	}

	/// <summary>
	/// Calls every listener of the event, special ones included, with the sender and the value.
	/// A listener added or removed while the event runs takes effect from the next post.
	/// </summary>
	public void PostEvent(EventID eventID, Component sender, object param)
	{
		List<Action<Component, object>> calls = new List<Action<Component, object>>();
		List<Action<Component, object>> list;
		if (listeners.TryGetValue(eventID, out list))
		{
			calls.AddRange(list);
		}
		if (specialListeners.TryGetValue(eventID, out list))
		{
			// A callback kept for both a daily and a special mission of one kind runs once a post.
			calls.AddRange(list.FindAll(listener => !calls.Contains(listener)));
		}
		for (int i = 0; i < calls.Count; i++)
		{
			calls[i](sender, param);
		}
	}
}
