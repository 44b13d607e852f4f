/*
 * Tests the game's outside services through the test scene: analytics events and opt-out,
 * campaigns read from a file in the server folder, the user record written to the database on
 * quit, reminders scheduled on pause, and diamond purchases. Each test boots the game, drives it
 * with pause, resume, quit, restart and taps, and then checks the records that the service classes
 * keep. Those records live in statics, so both the constructor and Dispose clear them. This keeps
 * each test independent of the order the tests run in.
 */
using System.IO;
using System.Linq;
using DeltaDNA;
using Newtonsoft.Json.Linq;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests : TestScene
{
	/// <summary>
	/// Clearing here as well as in Dispose means a test starts clean even if earlier records
	/// remain.
	/// </summary>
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
		// Counts matching names among all events recorded since the reset, so an expected count of
		// 1 means exactly one such event was sent.
		return DDNA.Instance.RecordedEvents.Count(e => e.Name == eventName);
	}

	[Fact]
	public void AnalyticsRecordsTheGamesEventsAndObeysTheOptOut()
	{
		BootReturningPlayer();
		Assert.Equal(1, Count("fc_packageName"));

		// Pausing is what records the session event, so the count is checked before resuming.
		EngineHost.Pause(true);
		Assert.Equal(1, Count("fc_sessionAccount"));
		EngineHost.Pause(false);

		// With tracking off, a further pause adds no event at all. After a restart even the launch
		// event is missing, so the setting holds across runs.
		GameSetting.Instance.AllowTrack = false;
		int recorded = DDNA.Instance.RecordedEvents.Count;
		EngineHost.Pause(true);
		Assert.Equal(recorded, DDNA.Instance.RecordedEvents.Count);
		Restart();
		Assert.Equal(0, Count("fc_packageName"));
	}

	// The operator's campaigns: an announcement at launch and at resume, the A/B switches at launch and at level 2.
	[Fact]
	public void LaunchResumeAndLevelTwoAskAnalyticsForTheirCampaigns()
	{
		BootReturningPlayer();
		// Saving first keeps the returning-player state through the Restart that reads the
		// campaign file.
		PlayerData.Save();
		// Each campaign answer is keyed by its decision point name, and Restart picks the answers
		// up on the next boot.
		File.WriteAllText(Path.Combine(EngineHost.ServerFolder, "engage.json"), JObject.Parse(@"{
			checkForNewAnnouncementOnGameLaunch: {heading: 'New version', message: 'M', parameters: {announcementType: 'GAMEUPDATE', url: 'market://details?id=garden'}},
			checkForNewAnnouncementOnGameResume: {heading: 'Sale', message: 'M', parameters: {announcementType: 'INFO', url: ''}},
			CatGiftRateDecisionPoint: {parameters: {ab_catGiftRate: 'B_OPTION'}},
			Level2UserUnboxDecisionPoint: {parameters: {ab_unbox: 'B_OPTION'}}}").ToString());
		Restart();
		// The B_OPTION answer for the cat gift rate makes the first rate pair 70 and 25.
		Assert.Equal(new[] { 70, 25 }, GameModel.Instance.catGiftRate[0]);
		Assert.Equal("New version", Object.FindObjectOfType<DialogForceUpdate>().mTitle.text);
		// Tapping Ok opens the announcement's url and closes the dialog, and the Wait lets that
		// finish.
		EngineHost.Tap(EngineHost.Find("DialogForceUpdate(Clone)/Dialog/Ok"));
		EngineHost.Wait(1f);
		Assert.Equal("market://details?id=garden", EngineHost.OpenedUrls.Last());
		Assert.Null(Object.FindObjectOfType<DialogForceUpdate>());

		// A pause followed by a resume asks the resume campaign, whose dialog shows the Sale
		// heading.
		EngineHost.Pause(true);
		EngineHost.Pause(false);
		EngineHost.Wait(1f);
		Assert.Equal("Sale", Object.FindObjectOfType<DialogForceUpdate>().mTitle.text);

		// Levelling up from 1 reaches level 2, which asks the unbox decision point and stores its
		// answer in PlayerPrefs as 1.
		MonoSingleton<SimulationInstanceBehaviour>.Instance.calculateLevelUp(1, 0, GameModel.Instance.levelConfig[0]);
		EngineHost.Wait(1f);
		Assert.Equal(1, PlayerPrefs.GetInt("Level2UserUnbox"));
	}

	[Fact]
	public void QuittingKeepsWhatFriendsSeeOfThePlayerInTheDatabaseUnderOneIdAcrossRuns()
	{
		BootReturningPlayer();
		EngineHost.Pause(true);
		EngineHost.Quit();
		// Single fails unless the users object holds exactly one entry, keyed by the same id it
		// stores as getSocialId.
		JProperty user = ((JObject)Database()["users"]).Properties().Single();
		Assert.Equal(user.Name, (string)user.Value["getSocialId"]);
		Assert.Equal(PlayerData.Current.Level, (int)user.Value["level"]);
		Assert.Equal(PlayerData.Current.gardens.Count, ((JArray)user.Value["gardens"]).Count);

		// The next run is the same user: the entry is replaced, not added.
		Restart();
		// The value set here is written to the database under the key totalCat.
		PlayerData.Current.totalcats = 7;
		EngineHost.Pause(true);
		EngineHost.Quit();
		user = ((JObject)Database()["users"]).Properties().Single();
		Assert.Equal(7, (int)user.Value["totalCat"]);
	}

	[Fact]
	public void PauseSchedulesRemindersAndResumeCancelsThemAndClearsTheBadge()
	{
		BootReturningPlayer();
		EngineHost.Pause(true);
		// Pausing schedules the reminders with ids 1 and 3.
		Assert.Contains(1, AndroidNotificationCenter.Scheduled.Keys);
		Assert.Contains(3, AndroidNotificationCenter.Scheduled.Keys);

		EngineHost.Pause(false);
		Assert.Empty(AndroidNotificationCenter.Scheduled);
		// Resuming clears the displayed notifications once and resets the icon badge to 0 through
		// a native call.
		Assert.Equal(1, AndroidNotificationCenter.DisplayedClearCount);
		Assert.Contains("com.genixgames.androidbadger.AndroidBadger.SetBadgeNumber(0)", AndroidJavaObject.Calls);

		// With push turned off, pausing schedules nothing.
		GameSetting.Instance.AllowPush = false;
		EngineHost.Pause(true);
		Assert.Empty(AndroidNotificationCenter.Scheduled);
	}

	[Fact]
	public void DiamondPackIsGrantedOnlyWhenPaidAndTheFreeOneWaitsForAnAd()
	{
		// A player back in the garden, with no dialog on it, opens the shop from the item panel.
		Boot();
		RestartAsReturningPlayer();
		EngineHost.Tap(EngineHost.Find("UICanvas/BotUI/ItemButton"));
		EngineHost.Wait(0.5f);
		EngineHost.Tap(EngineHost.Find("UICanvas/PanelItem/CatShop"));
		EngineHost.Tap(EngineHost.Find("ShopCanvas/Shop/ShopRoot/Tabs/Diamond"));
		MoreDiamonds shop = MoreDiamonds.Instance;
		int diamonds = PlayerData.Current.diamond;

		// While PurchasesPaid is false, the purchase grants nothing and the first pack button in
		// ButtonArr is hidden.
		EngineHost.Tap(EngineHost.Find("ShopCanvas/Shop/ShopRoot/DiamondShop/Small"));
		Assert.Equal(diamonds, PlayerData.Current.diamond);
		Assert.False(shop.ButtonArr[0].gameObject.activeSelf);

		// The free pack is an ad; none is ready, so its button takes no tap.
		Assert.False(EngineHost.Find("ShopCanvas/Shop/ShopRoot/DiamondShop/Free").GetComponent<UnityEngine.UI.Button>().interactable);

		StandardPurchasingModule.PurchasesPaid = true;
		EngineHost.Tap(EngineHost.Find("ShopCanvas/Shop/ShopRoot/DiamondShop/Small"));
		// Once the purchase is paid, the same tap adds the first entry of diamondIAPList and
		// records one transaction event.
		Assert.Equal(diamonds + GameModel.Instance.diamondIAPList[0], PlayerData.Current.diamond);
		Assert.Equal(1, Count("transaction"));
	}
}
