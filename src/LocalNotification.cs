using System;
using Unity.Notifications.Android;

/// <summary>
/// The reminders scheduled while the game is paused: hungry cats, a free bus and the daily
/// reward. Each kind has its own id, so scheduling it again replaces the one waiting. Each
/// reminder puts a badge on the app icon.
/// </summary>
public class LocalNotification
{
	private const string CHANNEL_ID = "reminders";
	private const int HUNGRY_ID = 1;
	private const int BUS_ID = 2;
	private const int DAILY_ID = 3;

	public static void SendHungryNotification(long seconds)
	{
		Send(HUNGRY_ID, seconds, "Your cats are hungry!", "Come back and fill the food bowls before your cats leave.");
	}

	public static void SendBusNotification(long seconds)
	{
		Send(BUS_ID, seconds, "The bus is here!", "A new bus has arrived in your garden.");
	}

	/// <summary>
	/// week and day count from 0; the day is named as the daily reward dialog labels it, so week 2
	/// day 0 is day 15.
	/// </summary>
	public static void SendDailyNotification(int week, int day, long seconds)
	{
		Send(DAILY_ID, seconds, "Your daily reward is ready!", "Day " + (week * 7 + day + 1) + ": come and claim your gift.");
	}

	/// <summary>
	/// Cancels every reminder still waiting.
	/// </summary>
	public static void CancelPush()
	{
		AndroidNotificationCenter.CancelAllScheduledNotifications();
	}

	/// <summary>
	/// Removes the reminders already shown in the notification bar.
	/// </summary>
	public static void ClearNotification()
	{
		AndroidNotificationCenter.CancelAllDisplayedNotifications();
	}

	private static void Send(int id, long seconds, string title, string text)
	{
		AndroidNotificationCenter.RegisterNotificationChannel(new AndroidNotificationChannel(CHANNEL_ID, "Reminders", "Cats, bus and daily reward reminders", Importance.Default));
		AndroidNotification notification = new AndroidNotification(title, text, DateTime.Now.AddSeconds(seconds));
		notification.Number = 1;
		AndroidNotificationCenter.SendNotificationWithExplicitID(notification, CHANNEL_ID, id);
	}
}
