// Stand-in for Unity Mobile Notifications (Unity.Notifications.Android): there is no device, so it only keeps what is scheduled and what is cancelled.
using System;
using System.Collections.Generic;

namespace Unity.Notifications.Android
{
	public enum Importance
	{
		Default = 3
	}

	public struct AndroidNotificationChannel
	{
		public string Id { get; set; }

		public AndroidNotificationChannel(string id, string name, string description, Importance importance)
		{
			Id = id;
		}
	}

	public struct AndroidNotification
	{
		public string Title { get; set; }
		public string Text { get; set; }
		public DateTime FireTime { get; set; }
		/// <summary>The number shown on the app icon's badge.</summary>
		public int Number { get; set; }

		public AndroidNotification(string title, string text, DateTime fireTime)
		{
			Title = title;
			Text = text;
			FireTime = fireTime;
			Number = 0;
		}
	}

	public static class AndroidNotificationCenter
	{
		/// <summary>The registered channels by id.</summary>
		public static readonly Dictionary<string, AndroidNotificationChannel> Channels = new Dictionary<string, AndroidNotificationChannel>();
		/// <summary>The notifications waiting to fire, by id.</summary>
		public static readonly Dictionary<int, AndroidNotification> Scheduled = new Dictionary<int, AndroidNotification>();
		/// <summary>The scheduled notifications that were cancelled, in order.</summary>
		public static readonly List<AndroidNotification> Cancelled = new List<AndroidNotification>();
		/// <summary>How many times the shown notifications were cleared.</summary>
		public static int DisplayedClearCount;

		public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
		{
			Channels[channel.Id] = channel;
		}

		/// <summary>A notification sent again under the same id replaces the one waiting.</summary>
		public static void SendNotificationWithExplicitID(AndroidNotification notification, string channelId, int id)
		{
			if (!Channels.ContainsKey(channelId))
			{
				throw new InvalidOperationException("Notification channel " + channelId + " is not registered");
			}
			Scheduled[id] = notification;
			UnityEngine.Debug.Log("Notification " + id + " scheduled for " + notification.FireTime.ToString("u") + ": " + notification.Title + " - " + notification.Text);
		}

		public static void CancelAllScheduledNotifications()
		{
			UnityEngine.Debug.Log("Notifications: " + Scheduled.Count + " scheduled cancelled");
			Cancelled.AddRange(Scheduled.Values);
			Scheduled.Clear();
		}

		public static void CancelAllDisplayedNotifications()
		{
			DisplayedClearCount++;
		}
	}
}
