using UnityEngine;

/// <summary>
/// Lets any component post a game event as its sender: sender.PostEvent(EventID.OnEarnCoins, 500).
/// </summary>
public static class EvenDispatcherExtension
{
	public static void PostEvent(this Component sender, EventID eventID, object param = null)
	{
		EventDispatcher.Instance.PostEvent(eventID, sender, param);
	}
}
