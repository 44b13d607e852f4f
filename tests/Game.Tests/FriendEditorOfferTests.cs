// The level editor, offers, the friend visit, transfer and upload, run through the game's own
// scenes and buttons after the boot, and the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using DeltaDNA;
using UnityEngine.UI;
using Xunit;

public class FriendEditorOfferTests : TestScene
{
	const string EDITOR = "Editor", OFFER = "DialogDDNAOffer(Clone)/Dialog", ALERT = "DialogAlert(Clone)/Dialog";

	// The editor opens from the menu of a match; from the garden, the bus takes the player to one.
	void OpenEditor()
	{
		if (SceneManager.GetActiveScene().name != "State_Game")
		{
			EngineHost.Send("Gardens/BusStop/Bus0", "enable");
			EngineHost.Wait(8f);
		}
		Tap("Menu/InGameMenu/Editor");
		EngineHost.Wait(3f);
		Assert.Equal("State_Editor", SceneManager.GetActiveScene().name);
	}

	// The player types into the control at that path.
	static void Set(string path, string text)
	{
		Assert.True(EngineHost.Set(EngineHost.Find(path), text));
	}

	static T Find<T>(string path) where T : Component
	{
		GameObject go = EngineHost.Find(path);
		return go == null ? null : go.GetComponent<T>();
	}

	string AlertText()
	{
		DialogAlert alert = Find<DialogAlert>(ALERT);
		return alert == null ? null : alert.mDescription.text;
	}

	// ---- 15: level editor ----

	// Opens the editor from a match's menu, draws a 5x5 map of normal tiles with a hole, saves and merges it.
	MapsEditor MakeMap(string id)
	{
		OpenEditor();
		MapsEditor editor = Find<MapsEditor>(EDITOR);
		Tap(EDITOR + "/New");
		Set(EDITOR + "/UIID", id);
		Set(EDITOR + "/UIMove", "20");
		Set(EDITOR + "/UINumberOfCandyType", "5");
		Set(EDITOR + "/UITypeDropdown", "1");
		Tap(EDITOR + "/Add");
		for (int r = 0; r < 5; r++)
			for (int c = 0; c < 5; c++)
				EngineHost.Tap(EngineHost.Find(EDITOR + "/Grid/Grid_" + r + "_" + c));
		Tap(EDITOR + "/Sub");
		EngineHost.Tap(EngineHost.Find(EDITOR + "/Grid/Grid_2_2"));
		Tap(EDITOR + "/Save");
		Tap(EDITOR + "/Merge");
		EngineHost.Wait(0.5f);
		Tap(ALERT + "/Ok");
		EngineHost.Wait(0.5f);
		return editor;
	}

	[Fact]
	public void EditorMakesAMapMergesItIntoMapJsonAndPlaysIt()
	{
		Player(0);
		MapsEditor editor = MakeMap("9001");
		Assert.Equal("Merge Completed", AlertText());
		Tap(ALERT + "/Ok");
		string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "map.json"));
		Assert.Contains("\"ID\":\"9001\",\"lvl\":0,\"tiles\":[[1,1,1,1,1],[1,1,1,1,1],[1,1,0,1,1],[1,1,1,1,1],[1,1,1,1,1]]", saved);

		Tap(EDITOR + "/Play");
		EngineHost.Wait(4f);
		Assert.Equal("State_Game", SceneManager.GetActiveScene().name);
		Assert.Equal("9001", GameModel.Instance.mapId);
		Assert.Equal(20, GameModel.Instance.GAME_TURN);
		Assert.Equal(5, GameModel.Instance.mapTile.Count);
	}

	// A letter typed into one of the editor's number fields makes its listener throw: that is logged, and the
	// editor goes on taking input.
	[Fact]
	public void AMistypedNumberFieldIsLoggedAndTheEditorGoesOn()
	{
		Player(0);
		OpenEditor();
		Assert.True(EngineHost.Set(EngineHost.Find(EDITOR + "/UIMove"), "abc"));
		Assert.True(EngineHost.Set(EngineHost.Find(EDITOR + "/UIMove"), "25"));
		Assert.Equal("25", Find<MapsEditor>(EDITOR).UIMove.text);
		Assert.Equal("State_Editor", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void EditorReadsItsSavedMapBackAndAnExistingIdAsksBeforeOverwriting()
	{
		Player(0);
		MakeMap("9002");
		Tap(ALERT + "/Ok");
		EngineHost.Wait(0.5f);

		// Opened again from the match it plays, the editor restores the last Save; Edit finds the merged map by its id.
		Tap(EDITOR + "/Play");
		EngineHost.Wait(4f);
		OpenEditor();
		MapsEditor editor = Find<MapsEditor>(EDITOR);
		Assert.Equal("9002", editor.UIID.text);
		Assert.Equal("20", editor.UIMove.text);
		Tap(EDITOR + "/Edit");
		Assert.Equal(5, editor.row);
		Assert.Equal("tile0", EngineHost.Find(EDITOR + "/Grid/Grid_2_2").GetComponent<Image>().sprite.name);
		Assert.Equal("tile1", EngineHost.Find(EDITOR + "/Grid/Grid_0_0").GetComponent<Image>().sprite.name);

		// Merging the same id again asks first; declining leaves map.json as it was.
		string before = File.ReadAllText(Path.Combine(Application.persistentDataPath, "map.json"));
		Tap(EDITOR + "/Merge");
		EngineHost.Wait(0.5f);
		Tap(ALERT + "/Ok");
		EngineHost.Wait(0.5f);
		Assert.Contains("Bạn có muốn lưu đè", AlertText());
		Tap(ALERT + "/Close");
		EngineHost.Wait(0.5f);
		Assert.Equal(before, File.ReadAllText(Path.Combine(Application.persistentDataPath, "map.json")));

		// Edit with no id only asks for one.
		Set(EDITOR + "/UIID", "");
		Tap(EDITOR + "/Edit");
		EngineHost.Wait(0.5f);
		Assert.Equal("Vui lòng nhập Map ID", AlertText());
	}

	// A shipped baking map with cream, cookies and a legendary box, edited and played, keeps them all. A returning
	// editor (the baking map restored) edits and plays a locket map of two lockets.
	[Fact]
	public void EditedBakingMapKeepsItsGoals_ALocketMapIsEditedAfterIt()
	{
		Player(0);
		OpenEditor();
		Set(EDITOR + "/UIID", "B3");
		Tap(EDITOR + "/Edit");
		Tap(EDITOR + "/Play");
		EngineHost.Wait(4f);
		Assert.Equal("State_Game", SceneManager.GetActiveScene().name);
		BakingModel baking = GameModel.Instance.bakingModel;
		Assert.Equal(new object[] { 3, 1, "Legendary" }, new object[] { baking.Cream.SpawnNum, baking.Cookie.CollectNum, baking.Reward });

		OpenEditor();
		Set(EDITOR + "/UIID", "L3");
		Tap(EDITOR + "/Edit");
		Tap(EDITOR + "/Play");
		EngineHost.Wait(4f);
		Assert.Equal("L3", GameModel.Instance.mapId);
		Assert.Equal("[{\"Type\":1,\"Col\":0,\"Row\":6,\"HP\":2},{\"Type\":3,\"Col\":2,\"Row\":4,\"HP\":6}]", MiniJSON.Json.Serialize(GameModel.Instance.LOCKET_LIST));
	}

	// ---- 28: offers ----

	DialogDDNAOffer TapOfferButton()
	{
		GameObject button = SimulationInstanceBehaviour.Instance.offerButton;
		Assert.True(button.activeSelf);
		EngineHost.Tap(button);
		EngineHost.Wait(1f);
		return Find<DialogDDNAOffer>(OFFER);
	}

	// A player past the first garden tutorial, with today's reward taken and these coins, starts the game.
	void Player(int coin)
	{
		Boot();
		PlayerData.Current.HaveShowFirstTimesSimulationTutorial = true;
		PlayerData.Current.HaveSelectLanguage = true;
		PlayerData.Current.DailyRewardTime = GameUtils.getCurrentTimeSecondLocalTime() + 3600;
		PlayerData.Current.coin = coin;
		PlayerData.Save();
		Restart();
	}

	// An operator's campaign in engage.json: the garden's mission board gets this offer, with a picture on disk.
	static void Campaign(string offerString)
	{
		string picture = Path.Combine(SaveDir, "starter.png");
		File.WriteAllBytes(picture, new Texture2D(400, 600).EncodeToPNG());
		JObject parameters = new JObject { ["offerString"] = offerString, ["offerImageURL"] = new Uri(picture).AbsoluteUri };
		JObject campaigns = new JObject { [GameConsts.LOCAL_OFFER_MISSION_DECISION_POINT] = new JObject { ["parameters"] = parameters } };
		File.WriteAllText(Path.Combine(EngineHost.ServerFolder, "engage.json"), campaigns.ToString());
	}

	// The mission board, opened and closed, asks analytics for its offer.
	DialogDDNAOffer OfferAfterMissionBoard()
	{
		EngineHost.Tap(EngineHost.Find("MissionBoard/TopHUD/MissionButton"));
		EngineHost.Wait(1f);
		EngineHost.Tap(EngineHost.Find("MissionBoard/Dialog/Cancel"));
		EngineHost.Wait(2f);
		return Find<DialogDDNAOffer>(OFFER);
	}

	[Fact]
	public void OfferFromEngagementOpensInTheGardenCountsDownAndIsBoughtWithCoinsWhenThereAreEnough()
	{
		Player(50);
		Campaign("COIN/100_Starter_FF0000_x_2_3_DIAMOND/5_FISH/3_BREAK/1");
		DialogDDNAOffer dialog = OfferAfterMissionBoard();
		Assert.Equal("starter", dialog.Offer.Image.name);
		Assert.True(dialog.BuyByCoin.gameObject.activeSelf);
		Assert.Equal("100", dialog.BuyByCoin.GetComponentInChildren<Text>().text);
		Assert.Matches(@"^01:59:\d\d$", dialog.AvailTime.text);
		Assert.True(SimulationInstanceBehaviour.Instance.offerButton.activeSelf);

		// 50 coins are too few: refused, and the alert's close closes the offer too.
		EngineHost.Tap(EngineHost.Find(OFFER + "/BuyByCoin"));
		EngineHost.Wait(1f);
		Assert.Equal(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_DESC, AlertText());
		Assert.Equal(50, PlayerData.Current.coin);
		EngineHost.Tap(EngineHost.Find(ALERT + "/Close"));
		EngineHost.Wait(1.5f);
		Assert.Null(EngineHost.Find(OFFER));

		// The offer button opens the kept offer again: its end stays.
		PlayerData.Current.coin = 500;
		int diamond = PlayerData.Current.diamond, fish = PlayerData.Current.fish;
		System.DateTime end = GameConsts.TimeOffer.EndDate;
		TapOfferButton();
		Assert.Equal(end, GameConsts.TimeOffer.EndDate);
		EngineHost.Tap(EngineHost.Find(OFFER + "/BuyByCoin"));
		EngineHost.Wait(1f);
		Assert.Equal(400, PlayerData.Current.coin);
		Assert.Equal(diamond + 5, PlayerData.Current.diamond);
		Assert.Equal(fish + 3, PlayerData.Current.fish);
		Assert.Equal(fish + 3, SimulationInstanceBehaviour.Instance.foodBowl.foods);
		Assert.True(GameConsts.TimeOffer.IsBought);
		Assert.NotEqual(string.Empty, Find<Text>("DialogThankYou(Clone)/Dialog/Frame/Desc/Text").text);
		EngineHost.Wait(1.5f);
		Assert.False(SimulationInstanceBehaviour.Instance.offerButton.activeSelf);
		Assert.True(GameUtils.LoadOffer("TimeOffer").IsBought);
	}

	[Fact]
	public void OfferWithTooFewDiamondsOrForCashIsNotGranted()
	{
		// An offer from an earlier run is kept: the offer button of the next run opens it.
		Player(500);
		Campaign("DIAMOND/999_Big_00FF00_x_2_1_COIN/5000");
		OfferAfterMissionBoard();
		Restart();
		int diamond = PlayerData.Current.diamond;
		DialogDDNAOffer dialog = TapOfferButton();
		EngineHost.Tap(EngineHost.Find(OFFER + "/BuyByDiamond"));
		EngineHost.Wait(1f);
		Assert.Equal(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, AlertText());
		Assert.False(dialog.BuyByDiamond.interactable);
		Assert.Equal(diamond, PlayerData.Current.diamond);
		EngineHost.Tap(EngineHost.Find(ALERT + "/Close"));
		EngineHost.Wait(1.5f);
		Assert.Null(EngineHost.Find(OFFER));

		// Cash, from the campaign: the store lists the offer's product, but never pays.
		Campaign(IAPController.OFFER_IDS[1] + "_Cash_FFFFFF_x_2_1_COIN/5000");
		dialog = OfferAfterMissionBoard();
		Assert.Equal("$0.01", dialog.BuyByCash.GetComponentInChildren<Text>().text);
		EngineHost.Tap(EngineHost.Find(OFFER + "/BuyByCash"));
		EngineHost.Wait(1.5f);
		Assert.Equal(Singleton<GameText>.Instance.TEXT_OFFER_NOT_AVAILABLE, AlertText());
		Assert.Equal(500, PlayerData.Current.coin);
		Assert.False(GameConsts.TimeOffer.IsBought);
	}

	[Fact]
	public void OfferStringParsesFieldsAndABadOneDestroysTheDialog()
	{
		string name, color, end;
		int duration;
		List<string> items;
		DialogDDNAOffer.DeSerializeOffer("COIN/500_Starter_FF0000_x_24_2_DIAMOND/5_FISH/3", out name, out color, out end, out duration, out items);
		Assert.Equal(new object[] { "Starter", "FF0000", "x", 24 }, new object[] { name, color, end, duration });
		Assert.Equal(new[] { "DIAMOND/5", "FISH/3" }, items);
		DialogDDNAOffer.DeSerializeOffer("DIAMOND/30_Once_FF0000_x_0_0", out name, out color, out end, out duration, out items);
		Assert.Equal(0, duration);
		Assert.Empty(items);
		Assert.ThrowsAny<Exception>(() => DialogDDNAOffer.DeSerializeOffer("COIN/5_Short_FF0000_x_2_3_COIN/1", out name, out color, out end, out duration, out items));
		Assert.ThrowsAny<Exception>(() => DialogDDNAOffer.DeSerializeOffer("COIN/5_NoHours_FF0000_x_soon_0", out name, out color, out end, out duration, out items));

		// A one-time offer from engagement is kept as used; a cash id the store does not sell ends the dialog.
		Player(0);
		Campaign("COIN/10_Once_FF0000_x_0_1_FISH/1");
		DialogDDNAOffer dialog = OfferAfterMissionBoard();
		Assert.True(dialog.IsOneTimeOffer());
		Assert.False(dialog.AvailTime.gameObject.activeSelf);
		Assert.Contains("COIN/10_Once_FF0000_x_0_1_FISH/1", File.ReadAllLines(Path.Combine(Application.persistentDataPath, "offer.dat")));
		EngineHost.Tap(EngineHost.Find(OFFER + "/CloseButton"));
		Campaign("nosuchpack_Bad_FF0000_x_2_0");
		Assert.Null(OfferAfterMissionBoard());
	}

	[Fact]
	public void HalloweenPackFromTheGardenGrantsItsBonusOnlyWhenTheStorePays()
	{
		Boot();
		RestartAsReturningPlayer();
		EngineHost.Tap(EngineHost.Find("UICanvas/TopUI/HalloweenPack"));
		EngineHost.Wait(0.5f);
		const string PACK = "DialogHalloweenPack(Clone)/Dialog";
		Assert.Equal("$0.01", Find<Text>(PACK + "/Buy/Text").text);
		Assert.Equal(Singleton<GameText>.Instance.TEXT_IAP_HALLOWEEN_PACK_2, Find<Text>(PACK + "/Title").text);

		// The store declines: nothing is granted and the pack stays open.
		EngineHost.Tap(EngineHost.Find(PACK + "/Buy"));
		EngineHost.Wait(0.5f);
		Assert.False(PlayerData.Current.listClothNotice["Wings"].ContainsKey("witch"));
		Assert.NotNull(EngineHost.Find(PACK));

		try
		{
			StandardPurchasingModule.PurchasesPaid = true;
			EngineHost.Tap(EngineHost.Find(PACK + "/Buy"));
			EngineHost.Wait(1f);
		}
		finally
		{
			StandardPurchasingModule.PurchasesPaid = false;
		}
		Assert.Equal(1, PlayerData.Current.listClothNotice["Head"]["witch"]);
		Assert.Equal(1, PlayerData.Current.listClothNotice["Wings"]["witch"]);
		Assert.Equal(1, PlayerData.Current.listClothNotice["Face"]["pumpkinhead"]);
		Assert.Null(EngineHost.Find(PACK));
		Assert.True(EngineHost.Find("UICanvas/TopUI").activeSelf);
	}

	// ---- 29: friend visit ----

	// A player of the shared server folder, past the first garden tutorial and today's reward, with a nickname,
	// starts the game.
	void StartPlayer(string name)
	{
		for (int run = 0; run < 2; run++)
		{
			EngineHost.Reset(Path.Combine(SaveDir, name), Path.Combine(SaveDir, "server"));
			Boot();
			PlayerData.Current.HaveShowFirstTimesSimulationTutorial = PlayerData.Current.HaveSelectLanguage = true;
			PlayerData.Current.DailyRewardTime = GameUtils.getCurrentTimeSecondLocalTime() + 3600;
			PlayerData.Save();
		}
		SocialController.Instance.ChangeNickName(name, null);
	}

	const string VISIT = "DialogVisitorAndFriend(Clone)/Dialog";

	string[] Rows(string list)
	{
		return EngineHost.Find(VISIT + "/" + list + "/List").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
	}

	// Two players on one server: the first plays and quits; the second opens the visit button's dialog, chooses
	// the first, swipes the first's gardens, reviews and goes home; the first's next start lists the visitor, and
	// the first's rating, saved with the stars of the review, shows on the second's next visit.
	[Fact]
	public void VisitButtonVisitsAPlayerOfTheServerWhoThenSeesTheVisitor()
	{
		StartPlayer("Whiskers");
		EngineHost.Pause(true);
		EngineHost.Quit();

		StartPlayer("Mittens");
		PlayerData.Current.Level = 3;
		EngineHost.Tap(EngineHost.Find("UICanvas/TopUI/VisitButton"));
		EngineHost.Wait(1f);
		Assert.Equal(new[] { "Whiskers", "1", GameUtils.GetGardenName("GardenSummer", false) }, Rows("Friends"));
		Assert.Empty(Rows("Visitors"));
		EngineHost.Tap(EngineHost.Find(VISIT + "/Friends/List/Row"));
		EngineHost.Wait(3f);
		Assert.Equal("State_FriendZone1", SceneManager.GetActiveScene().name);
		Assert.Equal("Whiskers", EngineHost.Find("UI/FriendInfo/Name").GetComponent<Text>().text);
		GameEvent visit = DDNA.Instance.RecordedEvents.Single(e => e.Name == "fd_visitHouse");
		Assert.Equal("{\"levelOfUser\":3,\"levelOfHouseOwner\":1,\"visitSource\":\"FRIEND\"}", MiniJSON.Json.Serialize(visit.Parameters));

		FriendZoneController zone = FriendZoneController.Instance;
		EngineHost.Drag(EngineHost.Find("Ground"), null, new Vector3(-6, 0, 0));
		EngineHost.Wait(1f);
		Assert.Equal(1, zone.currentScreenIndex);
		EngineHost.Tap(EngineHost.Find("UI/Review/Rate/Star4"));
		EngineHost.Set(EngineHost.Find("UI/Review/commentInput"), "lovely cats");
		EngineHost.Tap(EngineHost.Find("UI/Home"));
		JToken review = Database().SelectToken("reviews.*.*");
		Assert.Equal(4, (int)review["rating"]);
		Assert.Equal("lovely cats", (string)review["comment"]);
		EngineHost.Wait(3f);
		Assert.Equal("State_Simulation", SceneManager.GetActiveScene().name);
		EngineHost.Pause(true);
		EngineHost.Quit();

		StartPlayer("Whiskers");
		EngineHost.Tap(EngineHost.Find("UICanvas/TopUI/VisitButton"));
		EngineHost.Wait(1f);
		Assert.Equal(new[] { "Mittens", "3", GameUtils.GetGardenName("GardenSummer", false) }, Rows("Visitors"));
		EngineHost.Tap(EngineHost.Find(VISIT + "/Close"));
		EngineHost.Wait(1f);
		Assert.Null(EngineHost.Find(VISIT));

		// Whiskers' save carries the stars of the reviews: Mittens' next visit shows them in the header.
		EngineHost.Pause(true);
		EngineHost.Quit();
		StartPlayer("Mittens");
		EngineHost.Tap(EngineHost.Find("UICanvas/TopUI/VisitButton"));
		EngineHost.Wait(1f);
		EngineHost.Tap(EngineHost.Find(VISIT + "/Friends/List/Row"));
		EngineHost.Wait(3f);
		Assert.Equal("4", EngineHost.Find("UI/FriendInfo/Rating").GetComponent<Text>().text);
	}

	// ---- 30: transfer and upload ----

	[Fact]
	public void TransferAndUploadWithNoServerShowTheFailureAndStayPut()
	{
		Boot();
		DialogTransferDataBehaviour transfer = AppManager.ShowDialog<DialogTransferDataBehaviour>(GameConsts.DEFAULT_PREFAB_DIALOG_TRANSFER_DATA);
		EngineHost.Wait(0.5f);
		Assert.True(transfer.PanelUpFailed.gameObject.activeSelf);
		Assert.False(transfer.PanelOld.gameObject.activeSelf);
		Assert.Equal(Singleton<GameText>.Instance.TEXT_TRANSFER_UP_FAILED, transfer.UpFailed.text);
		EngineHost.Tap(EngineHost.Find("DialogTransferData(Clone)/Dialog/PanelUpFailed/BtnRetryUp"));
		Assert.True(transfer.BtnRetryUp.interactable);
		EngineHost.Send("DialogTransferData(Clone)/Dialog", "OnTouchApply");
		Assert.True(transfer.PanelDownFailed.gameObject.activeSelf);
		EngineHost.Tap(EngineHost.Find("DialogTransferData(Clone)/Dialog/Close"));
		EngineHost.Wait(1f);
		Assert.Null(EngineHost.Find("DialogTransferData(Clone)"));

		AppManager.Instance.StartCoroutine(AppManager.Instance.ShowSwitchGameNotice("", "", "https://example.org/new"));
		EngineHost.Wait(1f);
		DialogUploadData upload = Find<DialogUploadData>("DialogUploadData(Clone)/Dialog");
		Assert.Equal("Switch", upload.UploadButtonText.text);
		EngineHost.Tap(EngineHost.Find("DialogUploadData(Clone)/Dialog/UploadButton"));
		EngineHost.Wait(2f);
		Assert.Equal("Uploading current game data, please wait a moment...", upload.MessageText.text);
		Assert.False(upload.UploadButton.interactable);
		Assert.Empty(EngineHost.OpenedUrls);
	}
}
