using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : TestScene
{
	// A player past the first-time tutorial, who took today's reward, with one cat in the first garden
	// starts the game.
	void BootPlayer(Action<PlayerData> edit = null)
	{
		Boot();
		PlayerData p = PlayerData.Current;
		p.HaveShowFirstTimesSimulationTutorial = true;
		p.HaveSelectLanguage = true;
		p.DailyRewardTime = GameUtils.getCurrentTimeSecondLocalTime() + 3600;
		MeowProperties cat = new MeowProperties(MeowSkin.Bengal, MeowRate.COMMON, false, 0);
		p.gardens[0].catList.Add(cat.id, cat);
		p.CurrentMissionActive.Clear();
		if (edit != null) edit(p);
		PlayerData.Save();
		Restart();
	}

	static LayoutControl Card(int missionId)
	{
		return UnityEngine.Object.FindObjectsOfType<LayoutControl>().Single(c => c.Items != null && c.Items.id == missionId);
	}

	static LayoutControl SpecialCard { get { return EngineHost.Find("MissionBoard/Dialog/Board/Special").GetComponent<LayoutControl>(); } }

	static void Claim(LayoutControl card)
	{
		EngineHost.Tap(card.transform.Find("btnClaim").gameObject);
		EngineHost.Wait(6f);
	}

	static int[] Active { get { return MissionValue.currentMisionActive.Select(m => m.id).OrderBy(id => id).ToArray(); } }

	static void Post(EventID id, object value) { EventDispatcher.Instance.PostEvent(id, value); }

	[Fact]
	public void MissionsByLevel_TapsProgress_ClaimPays_MoreMissionsForDiamonds()
	{
		BootPlayer(p => p.buspro = new BusProperties[3]);
		EngineHost.Tap(EngineHost.Find("MissionBoard/TopHUD/MissionButton"));
		EngineHost.Wait(1f);
		Assert.True(GameConsts.IsBoardMissionActive);
		Assert.Equal(new[] { 1, 2, 3 }, Active);
		Assert.Equal("Tap your cats 5 times", Card(1).transform.Find("description").GetComponent<Text>().text);
		EngineHost.Tap(EngineHost.Find("MissionBoard/Dialog/Cancel"));
		EngineHost.Wait(1f);

		MeowBehaviour cat = SimulationInstanceBehaviour.Instance.currentGarden.meowList.Single();
		for (int i = 0; i < 5; i++)
		{
			EngineHost.Tap(cat.gameObject);
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Wait(0.5f);
		}
		Assert.Equal("1", EngineHost.Find("MissionBoard/TopHUD/MissionButton/Badge/Number").GetComponent<Text>().text);

		int coin = PlayerData.Current.coin;
		EngineHost.Tap(EngineHost.Find("MissionBoard/TopHUD/MissionButton"));
		EngineHost.Wait(1f);
		Claim(Card(1));
		Assert.Equal(coin + 100, PlayerData.Current.coin);
		Assert.Equal(5, PlayerData.Current.exp);
		Assert.Equal(new[] { 2, 3, 4 }, Active);
		Assert.Contains(1, PlayerData.Current.missionComplete);
		Assert.True(Card(4).gameObject.activeSelf);

		// Back closes the board. Every bus away: the bus brings more missions for diamonds; no video
		// is ready here.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Wait(1f);
		Assert.False(GameConsts.IsBoardMissionActive);
		int diamond = PlayerData.Current.diamond;
		EngineHost.Send("Gardens/BusStop/Bus0", "enable");
		EngineHost.Wait(1f);
		DialogMoreMissionBehaviour more = UnityEngine.Object.FindObjectOfType<DialogMoreMissionBehaviour>();
		Assert.False(more.buttonRewardAds.interactable);
		EngineHost.Tap(EngineHost.Find("DialogMoreBus(Clone)/Dialog/Offers/Diamonds/Buy"));
		EngineHost.Wait(1f);
		Assert.Equal(diamond - GameModel.Instance.PURCHASE_MORE_MISSION_DIAMOND_COST, PlayerData.Current.diamond);
		Assert.All(PlayerData.Current.buspro, bus => Assert.NotNull(bus));
	}

	// A photo held over a sleeping cat counts for "Take a photo of a sleeping cat"; the flash goes when it ends.
	[Fact]
	public void HeldPhotoOverASleepingCatCountsForThePhotoMission()
	{
		BootPlayer(p => { p.Level = 2; p.missionComplete.AddRange(new[] { 1, 2, 3, 4 }); });
		Assert.Contains(5, Active);
		MeowBehaviour cat = SimulationInstanceBehaviour.Instance.currentGarden.meowList.Single();
		for (int i = 0; i < 240 && cat.meowState != MeowState.Sleep; i++) EngineHost.Wait(0.5f);
		EngineHost.Drag(EngineHost.Find("MainCamera/PhotoCamera"), cat.gameObject, Vector3.zero, 1f);
		EngineHost.Wait(1f);
		Assert.DoesNotContain(5, Active);
		Assert.Contains(5, PlayerData.Current.waitingForClaimMission);
		Assert.Null(EngineHost.Find("Flash(Clone)"));
	}

	[Fact]
	public void SpecialMissionEventEndsAtItsDateAndCountsNothingAfter()
	{
		// The Christmas event ended on 16 Feb 2018: a new player's first start sees it over before any special is
		// active; the next start loads none.
		Boot();
		Assert.True(PlayerData.Current.IsSpecialMissionExpired);
		Assert.Empty(MissionValue.currentSpecialMissionActive);
		BootPlayer();
		Assert.True(PlayerData.Current.IsSpecialMissionExpired);
		Assert.Empty(MissionValue.currentSpecialMissionActive);
		for (int i = 0; i < 4; i++) Post(EventID.OnCollect, "10.0");
		Assert.Equal(0, PlayerData.Current.currentItemProcess["COLLECT"]);
		Assert.Empty(MissionValue.waitingForSpecialClaim);
	}

	[Fact]
	public void FinishedMissionStopsListening_OthersKeepCounting()
	{
		// Level 5, every mission done but tap (1), unlock the red garden (10) and two carrots (17).
		BootPlayer(p =>
		{
			p.Level = 5;
			p.missionComplete.AddRange(new[] { 2, 3, 4, 5, 6, 7, 8, 9, 11, 12, 13, 14, 15 });
		});
		Assert.Equal(new[] { 1, 10, 17 }, Active);

		for (int i = 0; i < 5; i++) Post(EventID.OnTapCat, 1);
		Post(EventID.OnToy, MissionValue.ToyType.Carrot);
		Post(EventID.OnToy, MissionValue.ToyType.Carrot);
		Assert.Equal(new[] { 10 }, Active);
		Post(EventID.OnUnlockGadern, "GardenFall");
		Assert.Empty(Active);
		Assert.Equal(3, GameConsts.NumberOfMissionFinish);

		// Claimed, tap mission 1 gives way to 16; its one new listener counts a tap once.
		EngineHost.Tap(EngineHost.Find("MissionBoard/TopHUD/MissionButton"));
		EngineHost.Wait(1f);
		Claim(Card(1));
		Assert.Contains(16, Active);
		Post(EventID.OnTapCat, 1);
		Assert.Equal(1, PlayerData.Current.currentItemProcess["TAPCAT"]);
	}
}
