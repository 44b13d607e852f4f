// Shops, dressing room, unbox, daily reward, photo album and the garden's other dialogs,
// played as the player does from the garden, and the rules they rest on.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests : TestScene
{
	const string Room = "DressingRoomCanvas/DressingRoom";
	const string Details = "ShopRoot/Details";

	static void Click(string path)
	{
		Click(EngineHost.Find(path));
	}

	static void Click(Component control)
	{
		Click(control.gameObject);
	}

	static void Click(GameObject control)
	{
		EngineHost.Tap(control);
		EngineHost.Wait(0.5f);
	}

	static T Get<T>(string path) where T : Component
	{
		GameObject go = EngineHost.Find(path);
		return go == null ? null : go.GetComponent<T>();
	}

	static bool Shown(string path)
	{
		GameObject go = EngineHost.Find(path);
		return go != null && go.activeInHierarchy;
	}

	// The first-time start: language, then the tutorial's daily reward, which puts its cat in the garden.
	void FirstDay()
	{
		Boot();
		Click("Languages/Language1");
		Click("DialogDailyReward(Clone)/Dialog/Frame/Claim");
		EngineHost.Wait(3f);
	}

	// A player past the tutorial, back in the garden with that cat and these coins and diamonds.
	void Garden(int coin = 500, int diamond = 20)
	{
		FirstDay();
		PlayerData.Current.HaveShowFirstTimesSimulationTutorial = true;
		PlayerData.Current.coin = coin;
		PlayerData.Current.diamond = diamond;
		PlayerData.Save();
		Restart();
	}

	static void OpenShopFromPanel()
	{
		Click("UICanvas/BotUI/ItemButton");
		Click("UICanvas/PanelItem/CatShop");
		Assert.True(ShopManager.Instance.IsShopOpening);
	}

	// ---------- daily reward ----------

	[Fact]
	public void DailyRewardClaimsTheDayAndCountsDownToTheNext()
	{
		FirstDay();
		int now = GameUtils.getCurrentTimeSecondLocalTime();
		Assert.Equal(1, PlayerData.Current.DailyRewardDay);
		Assert.InRange(PlayerData.Current.DailyRewardTime, now + 86390, now + 86410);
		Assert.StartsWith("2", MonoSingleton<SimulationInstanceBehaviour>.Instance.txtDailyReward.text);
		Assert.NotNull(EngineHost.Find("Gardens/GardenSummer/MeowHolder/AmericanBobtail(Clone)"));

		// A restart in the tutorial goes on from its step: the reward is not offered and paid again.
		Restart();
		Assert.False(Shown("DialogDailyReward(Clone)/Dialog"));
		Assert.Equal(500, PlayerData.Current.coin);
		Assert.Equal(1, PlayerData.Current.DailyRewardDay);

		// Not due yet: the garden opens without the calendar. Once due, day 2 (100 coins) is claimed and kept.
		PlayerData.Current.HaveShowFirstTimesSimulationTutorial = true;
		PlayerData.Save();
		Restart();
		Assert.False(Shown("DialogDailyReward(Clone)/Dialog"));
		PlayerData.Current.DailyRewardTime = GameUtils.getCurrentTimeSecondLocalTime() - 1;
		PlayerData.Save();
		Restart();
		int coin = PlayerData.Current.coin;
		Click("DialogDailyReward(Clone)/Dialog/Frame/Claim");
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Wait(2f);
		Restart();
		Assert.Equal(coin + 100, PlayerData.Current.coin);
		Assert.Equal(2, PlayerData.Current.DailyRewardDay);

		// Closed at once after the claim: the day is given once, not again when the claim's delay ends.
		PlayerData.Current.DailyRewardTime = GameUtils.getCurrentTimeSecondLocalTime() - 1;
		PlayerData.Save();
		Restart();
		Tap("DialogDailyReward(Clone)/Dialog/Frame/Claim");
		Tap("DialogDailyReward(Clone)/Dialog/Frame/Close");
		EngineHost.Wait(2f);
		Assert.Equal(3, PlayerData.Current.DailyRewardDay);
	}

	// The HUD counts down to the next reward; a tap on it opens the calendar that waits for it and closes giving nothing.
	[Fact]
	public void DailyRewardCountdownFromTheHudClosesWithoutGivingAnything()
	{
		Garden();
		PlayerData.Current.DailyRewardTime = GameUtils.getCurrentTimeSecondLocalTime() + 90;
		EngineHost.Wait(1f);
		Assert.StartsWith("00:01:", MonoSingleton<SimulationInstanceBehaviour>.Instance.txtDailyReward.text);
		Click("UICanvas/HUD/DailyReward");
		DialogDailyReward dialog = Get<DialogDailyReward>("DialogDailyReward(Clone)/Dialog");
		Assert.True(dialog.nextTime.activeSelf);
		Assert.Equal("01", dialog.txtMin.text);
		Assert.Equal(GameText.Instance.TEXT_DAILY_REWARD_CLOSE, dialog.txtButton.text);
		int coin = PlayerData.Current.coin, day = PlayerData.Current.DailyRewardDay;
		Click("DialogDailyReward(Clone)/Dialog/Frame/Claim");
		EngineHost.Wait(2f);
		Assert.Equal(coin, PlayerData.Current.coin);
		Assert.Equal(day, PlayerData.Current.DailyRewardDay);
		Assert.False(Shown("DialogDailyReward(Clone)/Dialog"));
		Assert.True(MonoSingleton<SimulationInstanceBehaviour>.Instance.botUI.gameObject.activeInHierarchy);
	}

	// In Arabic the day labels are filled in after the text is laid out for display (it crashed on a {0}
	// whose digit the layout had turned into a Hindu one).
	[Fact]
	public void DailyRewardLabelsItsDaysInArabic()
	{
		Boot();
		Click("Languages/Language3");
		Assert.Equal(GameText.Instance.TEXT_DAY_DAILYREWARD.Replace("{0}", "7"), Get<Text>("DialogDailyReward(Clone)/Dialog/Frame/Slots/Day7/Day").text);
	}

	// ---------- dressing room ----------

	[Fact]
	public void DressingRoomTriesOnBuysUndressesAndRenamesACat()
	{
		Garden(coin: 500);
		MeowBehaviour cat = Get<MeowBehaviour>("MeowHolder/AmericanBobtail(Clone)");
		EngineHost.Tap(cat.gameObject);
		EngineHost.Wait(1f);
		DressingRoomBehaviour room = Singleton<DressingRoomBehaviour>.Instance;
		Assert.Equal(DressingRoomBehaviour.DressingRoomState.AppearPanel, room.state);
		EngineHost.Set(EngineHost.Find(Room + "/CatName"), "Kitty");
		Assert.Equal("Kitty", cat.meowProperties.name);

		Click("Slots/Head");
		Assert.Equal(DressingRoomBehaviour.DressingRoomState.ShowShop, room.state);
		Click(room.listPanelLoader[0].listClothSlot.First(s => s.mChild.mID == "RedBow").button);
		Assert.Equal("RedBow", room.GetCurrentCloth()[1].value);
		Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue("ShopHead.RedBow"), room.listPanelLoader[0].itemName.text);
		Assert.Equal(300, room.coinCost);
		Assert.True(room.slots[0].priceTag.activeSelf);
		Click(Room + "/Buy");
		Assert.Equal(200, PlayerData.Current.coin);
		Assert.Equal("RedBow", cat.meowProperties.clothHead);
		Assert.Equal(0, room.coinCost);
		Assert.False(room.slots[0].priceTag.activeSelf);

		Click(Room + "/Undress/Head");
		Assert.Equal(string.Empty, cat.meowProperties.clothHead);
		Assert.Equal(1, PlayerData.Current.cloths["Head"]["RedBow"]);
		Click(Room + "/Close");
		EngineHost.Wait(1f);
		Assert.Equal(DressingRoomBehaviour.DressingRoomState.Disappear, room.state);

		// The player leaves the app (it goes to the background, which saves) and comes back.
		EngineHost.Pause(true);
		Restart();
		Assert.Equal(200, PlayerData.Current.coin);
		Assert.Equal(1, PlayerData.Current.cloths["Head"]["RedBow"]);
		Assert.Equal("Kitty", Get<MeowBehaviour>("MeowHolder/AmericanBobtail(Clone)").meowProperties.name);
	}

	[Fact]
	public void DressingRoomPricesRefusalsCancelAndEmptyName()
	{
		Garden(coin: 100);
		EngineHost.Tap(EngineHost.Find("MeowHolder/AmericanBobtail(Clone)"));
		EngineHost.Wait(1f);
		DressingRoomBehaviour room = Singleton<DressingRoomBehaviour>.Instance;
		// An emptied name field gives the cat back the name it had.
		string name = room.currentMeow.meowProperties.name;
		EngineHost.Set(EngineHost.Find(Room + "/CatName"), string.Empty);
		Assert.NotEqual(string.Empty, name);
		Assert.Equal(name, room.currentMeow.meowProperties.name);

		Click("Slots/Head");
		List<ClothShopSlot> head = room.listPanelLoader[0].listClothSlot;
		// Above the player's level a cloth costs diamonds: the level's price plus 10 a rarity step.
		ClothShopSlot locked = head.First(s => s.mChild.mUnlockLevel > PlayerData.Current.Level);
		Click(locked.button);
		Assert.Equal(0, room.coinCost);
		Assert.Equal(GameModel.Instance.diamondCostByLevel[locked.mChild.mUnlockLevel] + ((int)locked.mChild.mRate - 1) * 10, room.diamondCost);
		Click(Room + "/Cancel");
		Assert.Equal(0, room.diamondCost + room.coinCost);
		Assert.Equal(string.Empty, room.GetCurrentCloth()[1].value);
		// At or above its level a cloth costs coins, as its data says.
		foreach (ClothShopSlot open in head.Where(s => s.mChild.mUnlockLevel <= PlayerData.Current.Level))
		{
			Click(open.button);
			Assert.Equal(open.mChild.mCost, room.coinCost);
			Assert.Equal(ClothShopSlot.CURRENCY_GOLD, open.mChild.mCurrency);
			Click(Room + "/Cancel");
		}

		// 300 coins with 100 held: refused, nothing taken, the coin shop is offered.
		Click(head.First(s => s.mChild.mID == "RedBow").button);
		Click(Room + "/Buy");
		Assert.Equal(100, PlayerData.Current.coin);
		Assert.Equal(string.Empty, room.currentMeow.meowProperties.clothHead);
		Click("DialogYesNo(Clone)/Dialog/Yes");
		Assert.True(ShopManager.Instance.IsShopOpening);
		Assert.True(ShopManager.Instance.coinShop.activeSelf);
		ShopManager.Instance.CloseShop();

		// Exactly enough: the balance goes to zero, never below.
		PlayerData.Current.coin = 300;
		Click(Room + "/Buy");
		Assert.Equal(0, PlayerData.Current.coin);
		Assert.Equal("RedBow", room.currentMeow.meowProperties.clothHead);
	}

	// ---------- shops ----------

	[Fact]
	public void ShopsSellACatAToyASaleClothAndAGiftBox()
	{
		Garden(coin: 3000, diamond: 200);
		OpenShopFromPanel();
		ShopManager shop = ShopManager.Instance;
		ShopDetails details = shop.details;
		Assert.True(shop.catShop.activeSelf);
		// Each cat is charged as its data says.
		foreach (string slot in new[] { "legend", "rare", "common" })
		{
			Click("ShopRoot/CatShop/" + char.ToUpper(slot[0]) + slot.Substring(1) + "/buy");
			ShopItemProperty data = GameModel.Instance.GetItemFeatureShop("meow_" + slot);
			Assert.Equal(data.Cost.ToString(), details.UIPrice.text);
			Assert.Same(data.Currency == "gold" ? details.UISpriteCoin : details.UISpriteDiamonds, details.UIIconCurrency.sprite);
		}
		Assert.Equal("1000", details.UIPrice.text);
		Click(Details + "/Buy");
		Assert.Equal(2000, PlayerData.Current.coin);
		Assert.Single(PlayerData.Current.cats);
		Assert.Equal("2000", shop.UITextCoins.text);

		Click("ShopRoot/Tabs/Toy");
		Click("ToyShop/panelGrid/ToySlot(Clone)/buy");
		int toyPrice = int.Parse(details.UIPrice.text);
		string toy = details.UIName.text;
		Click(Details + "/Buy");
		Assert.Equal(2000 - toyPrice, PlayerData.Current.coin);
		Assert.Equal(1, PlayerData.Current.effects[toy]);

		// The sale shows the cloth's full price beside the sale price; the promoted hat is above level 1, so diamonds.
		Click("ShopRoot/Tabs/Sale");
		Click("ShopRoot/SaleOffShop/Sale1");
		int salePrice = int.Parse(details.UIPrice.text);
		Assert.True(int.Parse(details.UIOldPrice.text) > salePrice);
		ClothShopItem cloth = shop.itemsClothes;
		Click(Details + "/Buy");
		Assert.Equal(200 - salePrice, PlayerData.Current.diamond);
		Assert.Equal(1, PlayerData.Current.cloths[cloth.mType][cloth.mID]);

		Click("ShopRoot/Tabs/Gift");
		Click("ShopRoot/GiftShop/Common/buy");
		Click(Details + "/Buy");
		Assert.Equal(1500 - toyPrice, PlayerData.Current.coin);
		Assert.False(shop.IsShopOpening);
		Assert.NotNull(UnboxReward.Instance);

		// Every purchase was saved: the new run finds it and unboxes the waiting box first.
		Restart();
		Assert.Equal(1500 - toyPrice, PlayerData.Current.coin);
		Assert.Equal(200 - salePrice, PlayerData.Current.diamond);
		Assert.Single(PlayerData.Current.cats);
		Assert.Equal(new List<int> { 7 }, PlayerData.Current.rewardAcquired);
		Assert.NotNull(UnboxReward.Instance);
	}

	// Every cat the cat shop may roll has the picture the shop and the free-cat dialog load for it.
	[Fact]
	public void EveryCatTheShopRollsHasItsPicture()
	{
		Boot();
		GameModel model = GameModel.Instance;
		foreach (string cat in model.normalCats.Concat(model.rareCats).Concat(model.legendaryCats))
			Assert.True(Resources.Load<Image>(GameConsts.DEFAULT_MEOW_UI_PREFAB_PATH + cat) != null, cat);
	}

	// The toy shop's slot of a toy, found by its picture.
	static Transform ToySlot(string toy)
	{
		return ToyShop.Instance.itemsSlot.Select(s => s.transform).Single(s => s.Find("icon").GetComponent<Image>().sprite.name == toy);
	}

	[Fact]
	public void ToyShopLocksAToyBelowItsLevel()
	{
		Garden(coin: 3000);
		OpenShopFromPanel();
		Click("ShopRoot/Tabs/Toy");
		Transform chili = ToySlot("Chili");
		Assert.Equal("Lv.2", chili.Find("price").GetComponent<Text>().text);
		EngineHost.Tap(chili.Find("buy").gameObject);
		EngineHost.Wait(0.5f);
		Assert.False(Shown(Details));
		Assert.Equal(3000, PlayerData.Current.coin);
	}

	// The exotic pudding, kept out of the gift boxes, is sold in the toy shop from level 6.
	[Fact]
	public void ToyShopSellsTheExoticPuddingAtLevelSix()
	{
		Garden(coin: 3000);
		PlayerData.Current.Level = 6;
		PlayerData.Save();
		Restart();
		OpenShopFromPanel();
		Click("ShopRoot/Tabs/Toy");
		EngineHost.Tap(ToySlot("ChocolatePudding").Find("buy").gameObject);
		EngineHost.Wait(0.5f);
		Click(Details + "/Buy");
		Assert.Equal(1, PlayerData.Current.effects["ChocolatePudding"]);
		Assert.Single(PanelItemBehaviour.Instance.scrollRect.itemList.OfType<EffectExoticItemBehaviour>());
	}

	// A full item panel takes nothing more from the shop: the no-space dialog opens and nothing is paid.
	[Fact]
	public void ShopRefusesWhatTheFullItemPanelCannotHold()
	{
		Garden(coin: 3000);
		OpenShopFromPanel();
		PlayerData.Current.capacity = PanelItemBehaviour.Instance.returnTotal() + 1;
		Click("ShopRoot/Tabs/Toy");
		foreach (string toy in new[] { "Bone", "RobotMouse" })
		{
			EngineHost.Tap(ToySlot(toy).Find("buy").gameObject);
			EngineHost.Wait(0.5f);
			Click(Details + "/Buy");
		}
		Assert.False(PlayerData.Current.effects.ContainsKey("RobotMouse"));
		Assert.Equal(3000 - GameModel.Instance.GetItemFeatureShop("Bone").Cost, PlayerData.Current.coin);
		Assert.False(ShopManager.Instance.IsShopOpening);
		Assert.True(Shown("DialogNoSpace(Clone)/Dialog"));
	}

	[Fact]
	public void CoinShopTradesDiamondsAndOffersTheDiamondShop()
	{
		Garden(coin: 500, diamond: 20);
		OpenShopFromPanel();
		ShopManager shop = ShopManager.Instance;
		// The 1000-coin cat with 500 coins: refused, yes goes to the coin shop.
		Click("ShopRoot/CatShop/Common/buy");
		Click(Details + "/Buy");
		Assert.Equal(500, PlayerData.Current.coin);
		Assert.Empty(PlayerData.Current.cats);
		Click("DialogYesNo(Clone)/Dialog/Yes");
		Assert.True(shop.coinShop.activeSelf);

		int[] small = GameModel.Instance.coinIAPList[0];
		Click("ShopRoot/CoinShop/Small");
		Click("ShopRoot/DialogMoreCoin/Accept");
		Assert.Equal(20 - small[0], PlayerData.Current.diamond);
		Assert.Equal(500 + small[PlayerData.Current.Level], PlayerData.Current.coin);
		EngineHost.Wait(1f);
		Assert.Equal(PlayerData.Current.coin.ToString(), shop.UITextCoins.text);

		// The chest costs more diamonds than held: nothing changes, the alert leads to the diamond shop.
		int coin = PlayerData.Current.coin;
		Click("ShopRoot/CoinShop/Big");
		Click("ShopRoot/DialogMoreCoin/Accept");
		Assert.Equal(coin, PlayerData.Current.coin);
		Assert.Equal(20 - small[0], PlayerData.Current.diamond);
		Click("DialogAlert(Clone)/Dialog/Ok");
		Assert.True(shop.diamondShop.activeSelf);
		Click("ShopCanvas/Shop/ShopRoot/Close");
		Assert.False(shop.IsShopOpening);
	}

	[Fact]
	public void CoinShopDialogSpendsToZeroThenOffersTheDiamondShop()
	{
		Garden(coin: 0, diamond: 10);
		int[] small = GameModel.Instance.coinIAPList[0];
		Assert.Equal(10, small[0]);
		// The coin counter's button opens it over the hidden bars; a purchase gives the garden back.
		Click("UICanvas/HUD/Coin/Add");
		Assert.False(Shown("UICanvas/TopUI"));
		Assert.Equal(Singleton<GameText>.Instance.CoinShopPackNames[0], Get<Text>("DialogCoinShop(Clone)/Dialog/Small/Name").text);
		Click("DialogCoinShop(Clone)/Dialog/Small");
		EngineHost.Wait(1f);
		Assert.Equal(0, PlayerData.Current.diamond);
		Assert.Equal(small[PlayerData.Current.Level], PlayerData.Current.coin);
		Assert.True(Shown("UICanvas/TopUI"));

		Click("UICanvas/HUD/Coin/Add");
		Click("DialogCoinShop(Clone)/Dialog/Small");
		EngineHost.Wait(1f);
		Assert.Equal(0, PlayerData.Current.diamond);
		Assert.Equal(small[PlayerData.Current.Level], PlayerData.Current.coin);
		Click("DialogYesNo(Clone)/Dialog/Yes");
		Assert.NotNull(EngineHost.Find("DialogDiamondShop(Clone)"));
	}

	// ---------- unbox ----------

	[Fact]
	public void UnboxGivesTheKeptRollWithoutAnAdThenRollsTheNextBoxAndKeepsItOverARestart()
	{
		Garden(coin: 1000, diamond: 0);
		// Two boxes waiting; the first was opened before the game closed and its coin roll kept.
		PlayerPrefs.SetInt(ROLL, (int)UnboxRewardGiftType.Coin);
		PlayerPrefs.Save();
		PlayerData.Current.rewardAcquired = new List<int> { 7, 7 };
		PlayerData.Save();
		Restart();
		UnboxReward unbox = UnboxReward.Instance;
		EngineHost.Wait(1f);
		Assert.Equal(UnboxReward.UnboxState.OPENBOX, unbox.state);
		// A tap opens it; no double-reward ad is ever ready, so the panel never shows.
		Tap2();
		EngineHost.Wait(2f);
		Assert.False(unbox.doubleRewardCanvas.gameObject.activeSelf);
		Assert.Equal(UnboxReward.UnboxState.RECEIVEGIFT, unbox.state);
		Tap2();
		EngineHost.Wait(2f);
		Assert.True(PlayerData.Current.coin > 1000);
		Assert.Equal(new List<int> { 7 }, PlayerData.Current.rewardAcquired);
		Assert.Same(unbox, UnboxReward.Instance);
		int rolled = PlayerPrefs.GetInt(ROLL, -1);
		Assert.InRange(rolled, 0, 6);

		int coin = PlayerData.Current.coin;
		Restart();
		Assert.Equal(coin, PlayerData.Current.coin);
		Assert.Equal(rolled, PlayerPrefs.GetInt(ROLL, -1));
		Unbox();
		Assert.Null(UnboxReward.Instance);
		Assert.Null(PlayerData.Current.rewardAcquired);
		Assert.Equal(-1, PlayerPrefs.GetInt(ROLL, 0));
		Assert.Equal(2, PlayerData.Current.numOfUnboxedGift);
	}

	const string ROLL = "UnboxReward_mRewardType";

	// The waiting box is opened and collected with two taps.
	static void Unbox()
	{
		EngineHost.Wait(1f);
		Tap2();
		EngineHost.Wait(2f);
		Tap2();
		EngineHost.Wait(1f);
	}

	// A tap on the screen: the button held for two frames, then let go.
	static void Tap2()
	{
		EngineHost.SetMouse(Vector3.zero, true);
		EngineHost.Step(2);
		EngineHost.SetMouse(Vector3.zero, false);
		EngineHost.Step(1);
	}

	// ---------- photo, album, e-cards ----------

	[Fact]
	public void PhotoNeedsAHeldPressThenOpensTheAlbumThatThrowsItAway()
	{
		Garden();
		// Let go at once: no photo, the how-to hint instead; the visit button and the HUD are back.
		Click("MainCamera/PhotoCamera");
		Assert.True(MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.activeSelf);
		Assert.Equal(0, PlayerData.Current.numOfTimesToTakePhoto);
		Assert.True(CameraBehaviour.IsShowTutorial);
		Assert.True(Get<Button>("UICanvas/TopUI/VisitButton").interactable);

		EngineHost.Tap(EngineHost.Find("MainCamera/PhotoCamera"), 1f);
		EngineHost.Wait(3f);
		Assert.Equal(1, PlayerData.Current.numOfTimesToTakePhoto);
		AlbumBehaviour album = Get<AlbumBehaviour>("DialogAlbum(Clone)/Dialog");
		Assert.True(album.isActiveAndEnabled);
		Assert.NotNull(album.pictureImage.sprite);
		Assert.True(album.ThrowButton.interactable);
		int shared = NativeShare.Shared.Count;
		Click("DialogAlbum(Clone)/Dialog/Share");
		EngineHost.Wait(1f);
		Assert.Equal(shared + 1, NativeShare.Shared.Count);
		Assert.True(System.IO.File.Exists(NativeShare.Shared.Last().Files.Single()));
		Click("DialogAlbum(Clone)/Dialog/Throw");
		EngineHost.Wait(1f);
		Assert.False(album.isActiveAndEnabled);
		Assert.True(MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.activeSelf);
		Assert.Equal(CameraBehaviour.BATTERY_MAX, PlayerData.Current.battery);
	}

	[Fact]
	public void AlbumPostIsKeptUnderTheGivenNameAndUsesABatteryAndAtNoneTheOutOfBatteryDialogOpens()
	{
		Garden();
		PlayerData.Current.battery = 1;
		PlayerData.Current.timerefreshbattery = GameUtils.getCurrentTimeSecond() + 600;
		EngineHost.Tap(EngineHost.Find("MainCamera/PhotoCamera"), 1f);
		EngineHost.Wait(3f);
		Click("DialogAlbum(Clone)/Dialog/Yeah");
		EngineHost.Wait(1f);
		// The first post asks for a nickname first; none is kept yet, so the default is shown.
		InputField nick = Get<DialogChangeNickName>("DialogChangeNickName(Clone)/Dialog").mInputField;
		Assert.Equal(Singleton<GameText>.Instance.TEXT_DEFAULT_NICKNAME, nick.text);
		EngineHost.Set(nick.gameObject, "Whiskers");
		Click("DialogChangeNickName(Clone)/Dialog/Yes");
		EngineHost.Wait(1f);

		JObject social = JObject.Parse(File.ReadAllText(Path.Combine(EngineHost.ServerFolder, "getsocial.json")));
		JToken post = social["activities"].Single();
		JObject user = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "getsocial.json")))["user"];
		Assert.Equal("Whiskers", (string)user["displayName"]);
		Assert.Equal((string)user["id"], (string)post["author"]);
		Assert.True(File.Exists(Path.Combine(EngineHost.ServerFolder, (string)post["image"])));
		Assert.Equal(0, PlayerData.Current.battery);

		Click("MainCamera/PhotoCamera");
		Assert.NotNull(Get<DialogOutOfBattery>("DialogOutOfBattery(Clone)/Dialog"));
	}

	[Fact]
	public void OutOfBatteryCountsDownAndRefillsForDiamonds()
	{
		Garden(diamond: 20);
		PlayerData.Current.battery = 0;
		PlayerData.Current.timerefreshbattery = GameUtils.getCurrentTimeSecond() + 600;
		Click("MainCamera/PhotoCamera");
		DialogOutOfBattery dialog = Get<DialogOutOfBattery>("DialogOutOfBattery(Clone)/Dialog");
		Assert.Equal("09", dialog.txtMin.text);
		Assert.Null(EngineHost.Find("DialogAlbum(Clone)"));
		Click("DialogOutOfBattery(Clone)/Dialog/Buy");
		Assert.Equal(3, PlayerData.Current.battery);
		Assert.Equal(20 - GameModel.Instance.PURCHASE_MORE_BATTERY_DIAMOND_COST, PlayerData.Current.diamond);
		Assert.Equal("3/3", MonoSingleton<SimulationInstanceBehaviour>.Instance.txtBattery.text);
	}

	[Fact]
	public void BatteryRefillsOneAnHourUpToThree()
	{
		Garden();
		int now = GameUtils.getCurrentTimeSecond();
		PlayerData.Current.battery = 0;
		Assert.False(CameraBehaviour.checkTimeRefreshBattery(5));
		Assert.True(CameraBehaviour.checkTimeRefreshBattery(-3700));
		Assert.Equal(2, PlayerData.Current.battery);
		Assert.InRange(PlayerData.Current.timerefreshbattery, now + 3500 - 2, now + 3500 + 2);
		Assert.True(CameraBehaviour.checkTimeRefreshBattery(-7300));
		Assert.Equal(CameraBehaviour.BATTERY_MAX, PlayerData.Current.battery);
		// Using one from full starts the hour; using one below full keeps the running hour.
		PlayerData.Current.timerefreshbattery = 0;
		CameraBehaviour.UseBattery();
		Assert.InRange(PlayerData.Current.timerefreshbattery, now + 3600 - 2, now + 3600 + 2);
		PlayerData.Current.timerefreshbattery = 5;
		CameraBehaviour.UseBattery();
		Assert.Equal(5, PlayerData.Current.timerefreshbattery);
		Assert.Equal(1, PlayerData.Current.battery);
	}

	[Fact]
	public void ECardsPickACardCaptionItAndGoBackToTheGarden()
	{
		Garden();
		Click("UICanvas/BotUI/ECardsButton");
		EngineHost.Wait(2f);
		eCardsManager cards = Singleton<eCardsManager>.Instance;
		Assert.Equal(4, cards.UIGridLayout.transform.childCount);
		Click("ECards/Grid/Card(Clone)");
		Assert.True(cards.cardShare.gameObject.activeSelf);
		cards.cardShare.TextInput.text = "Hello";
		int shared = NativeShare.Shared.Count;
		Click("ECards/CardShare/Background/Share");
		EngineHost.Wait(1f);
		Assert.Equal("Hello", cards.UIShowText.text);
		Assert.Equal(shared + 1, NativeShare.Shared.Count);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Wait(1f);
		Assert.False(cards.cardShare.gameObject.activeSelf);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Wait(3f);
		Assert.Equal("State_Simulation", SceneManager.GetActiveScene().name);
	}

	// ---------- free stuff, rating, free cat, thank you ----------

	[Fact]
	public void FreeStuffRatingAndFreeCat()
	{
		Garden(coin: 1000);
		// No Facebook app here: an alert, no coins, nothing recorded.
		Click("UICanvas/TopUI/FreeStuff");
		Click("DialogFreeCat(Clone)/Dialog/Facebook");
		EngineHost.Wait(3f);
		Assert.Equal(1000, PlayerData.Current.coin);
		Assert.Equal(0, PlayerPrefs.GetInt("record_free_stuff_fb"));
		Click("DialogAlert(Clone)/Dialog/Ok");

		// Rating gives the Balinese cat and opens the store; the rate button is dimmed next time.
		Click("UICanvas/TopUI/FreeStuff");
		Click("DialogFreeCat(Clone)/Dialog/Rate");
		EngineHost.Wait(1f);
		Assert.Equal(MeowSkin.Balinese, PlayerData.Current.cats.Single().skin);
		Assert.StartsWith("market://", EngineHost.OpenedUrls.Last());
		Assert.True(DialogRating.HaveUserFinishRatingGame());
		EngineHost.Wait(3f);
		Click("DialogAlert(Clone)/Dialog/Ok");
		Click("UICanvas/TopUI/FreeStuff");
		Assert.False(Get<DialogFreeStuffBehaviour>("DialogFreeCat(Clone)/Dialog").btnRate.enabled);
		Click("DialogFreeCat(Clone)/Dialog/Close");
		Assert.True(Shown("UICanvas/TopUI"));

		// Nothing in the game opens the free reward or names its data: opened here with the keys Setup reads.
		var free = AppManager.ShowDialog<DialogFreeCatBehaviour>("prefabs/simulation/DialogFreeReward");
		free.Setup(new Dictionary<string, string> { { "REWARD_TYPE", "CAT" }, { "CATNAME", "Sphynx" }, { "DESC", "A cat" } });
		EngineHost.Wait(1f);
		Assert.Equal(1, free.meowHolder.childCount);
		Click("DialogFreeReward(Clone)/Dialog/Close");
		free = AppManager.ShowDialog<DialogFreeCatBehaviour>("prefabs/simulation/DialogFreeReward");
		free.Setup(new Dictionary<string, string> { { "REWARD_TYPE", "COIN" }, { "QUANTITY", "250" }, { "DESC", "Coins" } });
		EngineHost.Wait(1f);
		Assert.True(free.coin.activeSelf);
		Click("DialogFreeReward(Clone)/Dialog/Close");
		EngineHost.Wait(1f);

		Restart();
		Assert.Equal(1250, PlayerData.Current.coin);
		Assert.Equal(new[] { MeowSkin.Balinese, MeowSkin.Sphynx }, PlayerData.Current.cats.Select(c => c.skin).OrderBy(s => s.ToString()));

		// The free cat is dropped out of the item panel onto the lawn.
		Click("UICanvas/BotUI/ItemButton");
		CatItemBehaviour balinese = PanelItemBehaviour.Instance.scrollRect.itemList.OfType<CatItemBehaviour>().Single(c => c.meowProp.skin == MeowSkin.Balinese);
		EngineHost.Drag(balinese.gameObject, null, new Vector3(2, -2, 0));
		EngineHost.Wait(1f);
		Assert.Contains(PlayerData.Current.gardens[0].catList.Values, c => c.skin == MeowSkin.Balinese);
		Assert.Equal(MeowSkin.Sphynx, PlayerData.Current.cats.Single().skin);
	}

	[Fact]
	public void RatingIsOfferedAfterAnUnboxAtLevelThreeThenFiveUntilRefused()
	{
		Garden();
		PlayerData.Current.Level = 5;
		PlayerData.Current.rewardAcquired = new List<int> { 7 };
		PlayerData.Save();
		Restart();
		Unbox();
		Click("DialogRating(Clone)/Dialog/NotNow");
		Assert.Equal(1, PlayerPrefs.GetInt(DialogRating.RECORD_OFFER_RATE_AT_LEVEL_3));
		// The next box, bought in the shop: the level 5 offer; never ends them.
		OpenShopFromPanel();
		Click("ShopRoot/Tabs/Gift");
		Click("ShopRoot/GiftShop/Common/buy");
		Click(Details + "/Buy");
		Unbox();
		Click("DialogRating(Clone)/Dialog/Never");
		Assert.True(DialogRating.HaveUserFinishRatingGame());
		Assert.Equal(0, DialogRating.CheckRattingAtLevel());
	}
}
