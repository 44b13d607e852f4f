using System.Linq;
using DeltaDNA;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests : TestScene
{
	public ServicesTests()
	{
		ResetServices();
	}

	public override void Dispose()
	{
		ResetServices();
		base.Dispose();
	}

	// The service stand-ins keep their switches and records in statics, which outlive EngineHost.Reset.
	static void ResetServices()
	{
		Advertisement.AdsReady = false;
		StandardPurchasingModule.PurchasesPaid = false;
		AndroidNotificationCenter.Scheduled.Clear();
		AndroidNotificationCenter.Cancelled.Clear();
		AndroidNotificationCenter.DisplayedClearCount = 0;
		AndroidJavaObject.Calls.Clear();
		NativeShare.Shared.Clear();
	}

	// A returning player: the first garden tutorial is behind them.
	void BootReturningPlayer()
	{
		Boot();
		PlayerData.Current.HaveShowFirstTimesSimulationTutorial = true;
	}

	static int Count(string eventName)
	{
		return DDNA.Instance.RecordedEvents.Count(e => e.Name == eventName);
	}

	[Fact]
	public void AnalyticsRecordsTheGamesEventsAndObeysTheOptOut()
	{
		BootReturningPlayer();
		Assert.Equal(1, Count("fc_packageName"));

		EngineHost.Pause(true);
		Assert.Equal(1, Count("fc_sessionAccount"));
		EngineHost.Pause(false);

		GameSetting.Instance.AllowTrack = false;
		int recorded = DDNA.Instance.RecordedEvents.Count;
		EngineHost.Pause(true);
		Assert.Equal(recorded, DDNA.Instance.RecordedEvents.Count);
	}

	[Fact]
	public void PauseSchedulesRemindersAndResumeCancelsThemAndClearsTheBadge()
	{
		BootReturningPlayer();
		EngineHost.Pause(true);
		Assert.Contains(1, AndroidNotificationCenter.Scheduled.Keys);
		Assert.Contains(3, AndroidNotificationCenter.Scheduled.Keys);

		EngineHost.Pause(false);
		Assert.Empty(AndroidNotificationCenter.Scheduled);
		Assert.Equal(1, AndroidNotificationCenter.DisplayedClearCount);
		Assert.Contains("com.genixgames.androidbadger.AndroidBadger.SetBadgeNumber(0)", AndroidJavaObject.Calls);

		GameSetting.Instance.AllowPush = false;
		EngineHost.Pause(true);
		Assert.Empty(AndroidNotificationCenter.Scheduled);
	}
}
