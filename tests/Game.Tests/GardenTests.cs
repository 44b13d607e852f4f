using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The garden scene, its cats, feeding, items and toys, the item panel.
public class GardenTests : TestScene
{
	static SimulationInstanceBehaviour Sim { get { return SimulationInstanceBehaviour.Instance; } }
	static PlayerData Data { get { return PlayerData.Current; } }
	static ScrollRectBehaviour Panel { get { return PanelItemBehaviour.Instance.scrollRect; } }

	// A player past the first-time tutorial, with two cats in the item panel and one in the first garden and no
	// daily reward due, starts the game again.
	void BootPlayer(int coin = 100000, int diamond = 500, Action<PlayerData> edit = null)
	{
		Boot();
		Data.HaveShowFirstTimesSimulationTutorial = true;
		Data.HaveSelectLanguage = true;
		Data.DailyRewardTime = GameUtils.getCurrentTimeSecondLocalTime() + 86400;
		Data.coin = coin;
		Data.diamond = diamond;
		Data.cats.Add(new MeowProperties(MeowSkin.Bengal, MeowRate.COMMON, false, 0));
		Data.cats.Add(new MeowProperties(MeowSkin.Munchkin, MeowRate.COMMON, false, 0));
		MeowProperties cat = new MeowProperties(MeowSkin.AmericanBobtail, MeowRate.COMMON, false, 0);
		Data.gardens[0].catList[cat.id] = cat;
		if (edit != null) edit(Data);
		PlayerData.Save();
		Restart();
	}

	static void Finger(Vector3 world, bool down)
	{
		EngineHost.SetMouse(Camera.main.WorldToScreenPoint(world), down);
	}

	// The player drags an item out of the open panel to a world point, or onto an object.
	static void DragFromPanel(Item item, Vector3 world)
	{
		EngineHost.Drag(item.gameObject, null, world);
		EngineHost.Step(2);
	}

	static void DragFromPanel(Item item, Component onto)
	{
		EngineHost.Drag(item.gameObject, onto.gameObject, Vector3.zero);
		EngineHost.Step(2);
	}

	static T PanelItem<T>(string id = null) where T : Item
	{
		return Panel.itemList.OfType<T>().First(i => id == null || i.mID == id);
	}

	static T Dialog<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	static void Tap(string path, string message)
	{
		Assert.True(EngineHost.Send(path, message));
		EngineHost.Wait(1f);
	}

	static void Click(string path)
	{
		EngineHost.Tap(EngineHost.Find(path));
		EngineHost.Wait(1f);
	}

	// ---- the garden scene ----

	[Fact]
	public void SwipeToALockedGardenUnlockItAndRenameIt()
	{
		BootPlayer();
		Assert.Equal("GardenSummer", Sim.currentGarden.mInfo.mID);
		Assert.Single(Sim.currentGarden.meowList);
		Assert.Equal("100000", Sim.txtCoin.text);

		// A swipe to the left on the ground brings the next garden; a locked one offers itself for sale.
		EngineHost.Drag(EngineHost.Find("MainCamera/Ground"), null, new Vector3(-6, 0, 0));
		EngineHost.Wait(1f);
		Assert.Equal("GardenFall", Sim.currentGarden.mInfo.mID);
		Click("DialogUnblockGarden(Clone)/Dialog/BuyCoin");
		Assert.Equal(100000 - 2000, Data.coin);
		Assert.Contains(Sim.currentGarden, Sim.gardenList);
		Assert.Equal("RED_LEAVES", DeltaDNA.DDNA.Instance.RequestedEngagements.Last().Parameters["gardenName"]);
		EngineHost.Wait(1f);
		EngineHost.PressKey(KeyCode.Escape); // the rating asked after the first garden bought
		EngineHost.Wait(1f);

		// Rename: a tap on the name opens it for typing; the name typed is kept per garden.
		EngineHost.Tap(EngineHost.Find("MainCamera/GardenNameTap"));
		EngineHost.Set(Sim.GardenName.gameObject, "Cat Town");
		Assert.Equal("Cat Town", PlayerPrefs.GetString("[GardenName]GardenFall"));

		Restart();
		Assert.True(Data.gardens[1].isUnblock);
		Assert.Equal(98000, Data.coin);
		Sim.MoveToGarden(1);
		EngineHost.Wait(1f);
		Assert.Equal("Cat Town", Sim.GardenName.text);
	}

	// The rating is asked after the first garden bought and after the second, not after later ones.
	[Fact]
	public void RatingAfterTheFirstAndSecondGardenBoughtOnly()
	{
		BootPlayer();
		for (int bought = 1; bought <= 3; bought++)
		{
			EngineHost.Drag(EngineHost.Find("MainCamera/Ground"), null, new Vector3(-6, 0, 0));
			EngineHost.Wait(1f);
			Click("DialogUnblockGarden(Clone)/Dialog/BuyCoin");
			EngineHost.Wait(1f);
			Assert.Equal(bought < 3, EngineHost.Find("DialogRating(Clone)") != null);
			if (bought < 3) EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Wait(1f);
		}
		Assert.Equal(4, Sim.gardenList.Count);
		Assert.Equal(1, PlayerPrefs.GetInt(DialogRating.RECORD_OFFER_RATE_AT_SECOND_GARDEN));
	}

	// In the WonderLand world the back key closes the item panel, as in the other worlds.
	[Fact]
	public void BackKeyClosesTheItemPanelInWonderLand()
	{
		BootPlayer(edit: p =>
		{
			p.GardenTypeId = (int)WorldType.WonderLand;
			p.GardernUnlock.Add((int)WorldType.WonderLand);
			p.DailyRewardTime = GameUtils.getCurrentTimeSecondLocalTime() + 3600;
		});
		Assert.Equal("State_Simulation_WonderLand", SceneManager.GetActiveScene().name);
		Click("UICanvas/BotUI/ItemButton");
		Assert.True(PanelItemBehaviour.Instance.IsOpening());
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Wait(1f);
		Assert.False(PanelItemBehaviour.Instance.IsOpening());
		// Opened again while it slides away, it stays open.
		Click("UICanvas/BotUI/ItemButton");
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Wait(0.1f);
		Tap("UICanvas/BotUI/ItemButton");
		EngineHost.Wait(1f);
		Assert.True(PanelItemBehaviour.Instance.gameObject.activeSelf);
	}

	// A new player chooses the language and claims the first day's cat: the tutorial's bus step.
	void FirstRunToTheBus()
	{
		Boot();
		EngineHost.Tap(EngineHost.Find("Languages/Language1"));
		EngineHost.Wait(0.5f);
		Click("DialogDailyReward(Clone)/Dialog/Frame/Claim");
		EngineHost.Wait(2f);
	}

	// A restart in the tutorial's match: the hand shows a bus that is still there, which takes the player to it.
	[Fact]
	public void TutorialAfterARestartInItsMatchPointsAtABusThatIsThere()
	{
		FirstRunToTheBus();
		EngineHost.Tap(EngineHost.Find("Gardens/BusStop/Bus0"));
		EngineHost.Wait(8f);
		Assert.Equal("State_Game", SceneManager.GetActiveScene().name);
		Restart();
		Vector3 hand = Sim.tutorialHand.transform.position;
		BusBehaviour bus = Sim.buses.Single(b => b.transform.position.x == hand.x && b.transform.position.y == hand.y);
		EngineHost.Tap(bus.gameObject);
		EngineHost.Wait(8f);
		Assert.Equal("State_Game", SceneManager.GetActiveScene().name);
	}

	// A restart at the tutorial's dressing step opens the item panel on the gift's scarf, which dresses the cat.
	[Fact]
	public void TutorialAfterARestartAtTheDressingStepOpensTheItemPanel()
	{
		FirstRunToTheBus();
		Data.FirstTimesTutorialPhaseNumber = 4;
		Data.cloths["Neck"]["BlueScarf"] = 1;
		Data.clothsList.Add(new[] { "Neck", "BlueScarf" });
		PlayerData.Save();
		Restart();
		Assert.True(PanelItemBehaviour.Instance.IsOpening());
		DragFromPanel(PanelItem<ClothItemBehaviour>(), Sim.currentGarden.meowList[0]);
		EngineHost.Wait(2f);
		Assert.Equal(5, Data.FirstTimesTutorialPhaseNumber);
	}

	[Fact]
	public void ExtendPopulationAndBuyTheSkyWorld()
	{
		BootPlayer(edit: p => { p.gardens[4].isUnblock = true; p.gardens[0].mCapacity = 1; });
		// The first garden is full: a cat dropped on it goes back and the extension is offered.
		Click("UICanvas/BotUI/ItemButton");
		EngineHost.Wait(1f);
		DragFromPanel(PanelItem<CatItemBehaviour>(), Sim.currentGarden.transform.position);
		Assert.Equal(2, Data.cats.Count);
		Click("DialogExtendPopulation(Clone)/Dialog/Buy");
		Assert.Equal(2, Data.gardens[0].mCapacity);
		Assert.Equal(500 - 80, Data.diamond);

		// The world gate opens the worlds; the sky world is bought with coins and shown.
		Sim.MoveToGarden(4);
		EngineHost.Wait(1f);
		Sim.move(new Vector3(-3, 0, 0));
		Sim.release();
		EngineHost.Wait(1f);
		Click("Gardens/WorldGate/Sign");
		EngineHost.Tap(EngineHost.Find("DialogGarden(Clone)/Dialog/Sky/Action"));
		EngineHost.Wait(3f);
		Assert.Equal("State_Simulation_Sky", SceneManager.GetActiveScene().name);
		Assert.Equal(100000 - 50000, Data.coin);
		Assert.Equal(1, Data.GardenTypeId);
		Assert.Contains((int)WorldType.Sky, Data.GardernUnlock);
		Assert.Equal("GardenHeaven", Sim.currentGarden.mInfo.mID);
	}

	[Fact]
	public void PricesAreTakenOnlyWhenThePlayerHasEnough()
	{
		BootPlayer(coin: 1000, diamond: 30, edit: p => { p.gardens[4].isUnblock = true; p.gardens[0].mCapacity = 1; });
		Sim.MoveToGarden(1);
		EngineHost.Wait(1f);
		Click("DialogUnblockGarden(Clone)/Dialog/BuyCoin");
		Click("DialogUnblockGarden(Clone)/Dialog/BuyDiamond");
		Assert.False(Data.gardens[1].isUnblock);
		Assert.DoesNotContain(Sim.currentGarden, Sim.gardenList);

		// A cat dropped on the full first garden: the extension (80 diamonds) is offered and refused.
		Sim.MoveToGarden(0);
		EngineHost.Wait(1f);
		Click("UICanvas/BotUI/ItemButton");
		EngineHost.Wait(1f);
		DragFromPanel(PanelItem<CatItemBehaviour>(), Sim.currentGarden.transform.position);
		Click("DialogExtendPopulation(Clone)/Dialog/Buy");
		Assert.Equal(1, Data.gardens[0].mCapacity);
		Assert.Equal(30, Data.diamond);

		// A world the player cannot pay for stays locked and the scene stays.
		Sim.MoveToGarden(4);
		EngineHost.Wait(1f);
		Sim.move(new Vector3(-3, 0, 0));
		Sim.release();
		EngineHost.Wait(1f);
		Click("Gardens/WorldGate/Sign");
		Assert.False(EngineHost.Find("DialogGarden(Clone)/Dialog/Sky/Action").GetComponent<Button>().interactable);
		Assert.Equal(1000, Data.coin);
		Assert.Equal("State_Simulation", SceneManager.GetActiveScene().name);
		Assert.Empty(Data.GardernUnlock);
	}

	// ---- cats ----

	[Fact]
	public void PlaceACatItLivesAndADirtyCatGetsItsBath()
	{
		BootPlayer();
		// At the bus stop (a swipe right, no garden) the bowl gives no food and a cat goes back to the panel.
		EngineHost.Drag(EngineHost.Find("MainCamera/Ground"), null, new Vector3(6, 0, 0));
		EngineHost.Wait(1f);
		Assert.Null(Sim.currentGarden);
		Tap("MainCamera/FoodBowl", "OnMouseDown");
		Assert.True(Sim.foodBowl.col.enabled);
		Click("UICanvas/BotUI/ItemButton");
		EngineHost.Wait(1f);
		CatItemBehaviour item = PanelItem<CatItemBehaviour>();
		int id = item.meowProp.id;
		DragFromPanel(item, Camera.main.transform.position + new Vector3(1, -1, 10));
		Assert.Contains(Data.cats, c => c.id == id);
		Sim.MoveToGarden(0);
		EngineHost.Wait(1f);
		Click("UICanvas/BotUI/ItemButton");
		EngineHost.Wait(1f);
		item = PanelItem<CatItemBehaviour>();
		DragFromPanel(item, Sim.currentGarden.transform.position + new Vector3(1, -1, 0));
		Assert.True(Data.gardens[0].catList.ContainsKey(id));
		Assert.DoesNotContain(Data.cats, c => c.id == id);
		Assert.Equal(1, Panel.itemList.OfType<CatItemBehaviour>().Count());
		MeowBehaviour cat = Sim.currentGarden.meowList.Single(m => m.meowProperties.id == id);

		// The cat goes through its states on its own.
		HashSet<MeowState> seen = new HashSet<MeowState>();
		for (int i = 0; i < 120; i++) { EngineHost.Wait(0.5f); seen.Add(cat.meowState); }
		Assert.True(seen.Count >= 3, string.Join(",", seen));

		// Talk text over a cat, then back to its pool.
		cat.ShowTalkText("Meow!", false);
		TalkTextBehaviour bubble = Dialog<TalkTextBehaviour>();
		Assert.Equal("Meow!", bubble.text.GetComponent<TextMesh>().text.Trim());
		EngineHost.Wait(3f);
		Assert.False(bubble.gameObject.activeSelf);

		// A cat last groomed two days ago is dirty: it wears the dirt, and a tap gives it its bath.
		PlayerPrefs.SetString(MeowBehaviour.GROOM_KEY + id, DateTime.Now.AddDays(-2).ToBinary().ToString());
		PlayerPrefs.Save();
		Restart();
		cat = Sim.currentGarden.meowList.Single(m => m.meowProperties.id == id);
		Assert.True(cat.IsDirtyTime);
		Assert.NotNull(cat.GetComponentInChildren<DirtyCat>());
		EngineHost.Tap(cat.gameObject);
		EngineHost.Wait(1f);
		Assert.False(cat.IsDirtyTime);
		Assert.Equal(MeowState.Shower, cat.meowState);
		EngineHost.Wait(1f);
		Assert.Null(cat.GetComponentInChildren<DirtyCat>());
	}

	// ---- feeding ----

	[Fact]
	public void FoodPutDownIsEatenAndKept()
	{
		BootPlayer(edit: p => { p.fish = 45; foreach (MeowProperties c in p.gardens[0].catList.Values) c.stomach = 0; });
		FoodBowlBehaviour bowl = Sim.foodBowl;
		Assert.Equal("45", bowl.txtNum.text);
		// The player takes a portion of 30 from the bowl and drops it on the lawn.
		Finger(bowl.transform.position, true);
		Tap("MainCamera/FoodBowl", "OnMouseDown");
		Finger(new Vector3(2, 0, 0), true);
		EngineHost.Step(2);
		Finger(new Vector3(2, 0, 0), false);
		EngineHost.Step(2);
		FishBowlBehavior food = Dialog<FishBowlBehavior>();
		Assert.Equal(30, food.prop.NumOfFood);
		Assert.Equal(15, Data.fish);
		Assert.Equal("15", bowl.txtNum.text);

		// The hungry cat walks to it and eats; what is left is saved with the garden.
		MeowBehaviour cat = Sim.currentGarden.meowList[0];
		EngineHost.Wait(20f);
		Assert.True(cat.meowProperties.stomach > 0);
		Assert.Equal(30 - cat.meowProperties.stomach, food.prop.NumOfFood);
		// The player takes the bus and quits the match: back in the garden the bowl is there again.
		Tap("Gardens/BusStop/Bus0", "enable");
		EngineHost.Wait(8f);
		Click("Menu/InGameMenu/Quit");
		Click("DialogYesNo(Clone)/Dialog/Yes");
		EngineHost.Wait(8f);
		Assert.Equal("State_Simulation", SceneManager.GetActiveScene().name);
		Assert.True(Dialog<FishBowlBehavior>().prop.NumOfFood > 0);
		Assert.Same(Data.fishBowls.Single(), Dialog<FishBowlBehavior>().prop);
		bowl = Sim.foodBowl;

		// A drop back on the bowl returns the portion; an empty bowl offers more food.
		Tap("MainCamera/FoodBowl", "OnMouseDown");
		Assert.Equal(15, bowl.foods);
		bowl.UpdateFoodNumber(0);
		Tap("MainCamera/FoodBowl", "OnMouseDown");
		Assert.NotNull(Dialog<DialogMoreFoodBehaviour>());
	}

	[Fact]
	public void FoodPutDownInTheSecondGardenIsThereAfterARestart()
	{
		BootPlayer(edit: p => { p.fish = 45; p.gardens[1].isUnblock = true; });
		EngineHost.Drag(EngineHost.Find("MainCamera/Ground"), null, new Vector3(-6, 0, 0));
		EngineHost.Wait(1f);
		Assert.Equal("GardenFall", Sim.currentGarden.mInfo.mID);
		EngineHost.Drag(Sim.foodBowl.gameObject, null, new Vector3(14, 0, 0));
		EngineHost.Wait(1f);
		Assert.Equal(1, Data.fishBowls.Single().GardenIndex);

		EngineHost.Pause(true);
		Restart();
		FishBowlBehavior food = Dialog<FishBowlBehavior>();
		Assert.Equal("GardenFall", food.transform.parent.name);
		Assert.Equal(1, food.prop.GardenIndex);
	}

	// ---- items on cats and toys ----

	// The panel's cloth tab shows the cloths kept; one dropped on a cat is worn.
	[Fact]
	public void ClothFromTheClothTabDroppedOnACatIsWorn()
	{
		BootPlayer(edit: p => { p.cloths["Head"]["RedBow"] = 1; p.clothsList.Add(new[] { "Head", "RedBow" }); });
		MeowBehaviour cat = Sim.currentGarden.meowList[0];
		Click("UICanvas/BotUI/ItemButton");
		Click("UICanvas/PanelItem/Tabs/Cloth");
		// The tab's cloths stand side by side in a list that fits them, with no place kept for the hidden cats.
		float[] shown = Panel.itemList.Where(i => i.gameObject.activeSelf).Select(i => i.mPosition.x).ToArray();
		Assert.Equal(-shown[0], shown[shown.Length - 1]);
		cat.transform.position = new Vector3(Camera.main.transform.position.x, -0.5f, cat.transform.position.z);
		DragFromPanel(PanelItem<ClothItemBehaviour>("RedBow"), cat);
		Assert.Equal("RedBow", cat.meowProperties.clothHead);
	}

	[Fact]
	public void ItemsDroppedOnACatAndToysOnTheLawn()
	{
		BootPlayer(edit: p =>
		{
			foreach (string id in new[] { "Chili", "CakeRoll", "BeachBall", "Firework", "MusicBox" }) { p.effects[id] = 2; p.effectsList.Add(id); }
		});
		MeowBehaviour cat = Sim.currentGarden.meowList[0];
		Click("UICanvas/BotUI/ItemButton");
		EngineHost.Wait(1f);
		Click("UICanvas/PanelItem/Tabs/Toy");

		// Dropped on the cat at the screen's centre, the item finds the cat.
		cat.transform.position = new Vector3(Camera.main.transform.position.x, -0.5f, cat.transform.position.z);
		DragFromPanel(PanelItem<EffectItemBehaviour>("Chili"), cat);
		Assert.Equal(MeowState.ChiliRun, cat.meowState);
		Assert.Equal(1, Data.effects["Chili"]);

		// A cake makes the cat give a gift: the reward joins the rewards to unbox and the unbox opens.
		EngineHost.Wait(8f);
		DragFromPanel(PanelItem<EffectItemBehaviour>("CakeRoll"), cat);
		Assert.Equal(MeowState.GiveGift, cat.meowState);
		EngineHost.Wait(3f);
		Assert.Single(Data.rewardAcquired);
		Assert.NotNull(UnboxReward.Instance);
		UnityEngine.Object.Destroy(UnboxReward.Instance.transform.root.gameObject);
		EngineHost.Wait(1f);

		// Missing the cat, the item goes back unused.
		DragFromPanel(PanelItem<EffectItemBehaviour>("Chili"), cat.transform.position + new Vector3(4, 4, 0));
		Assert.Equal(1, Data.effects["Chili"]);

		// A beach ball lands where it is dropped; fireworks shoot under a night sky.
		DragFromPanel(PanelItem<EffectItemBehaviour>("BeachBall"), new Vector3(2, 1, 0));
		GameObject ball = GameObject.FindGameObjectsWithTag("ball").Single();
		Assert.True(Vector3.Distance(new Vector3(2, 1, 0), ball.transform.position) < 0.01f);
		DragFromPanel(PanelItem<EffectItemBehaviour>("Firework"), new Vector3(-2, 1, 0));
		EngineHost.Wait(2f);
		FireworkShooter shooter = Dialog<FireworkShooter>();
		Assert.True(Vector3.Distance(new Vector3(-2, 1, 0), shooter.transform.position) < 0.01f);
		Assert.True(Sim.fadeNight.gameObject.activeSelf);
		Assert.Contains(new[] { "Firework_A(Clone)", "Firework_B(Clone)", "Firework_C(Clone)" },
			n => EngineHost.Find(n).activeInHierarchy && Vector3.Distance(EngineHost.Find(n).transform.position, new Vector3(-2, 3, 0)) < 0.01f);
		Assert.Equal(1, Data.effects["BeachBall"]);
		Assert.Equal(1, Data.effects["Firework"]);

		// The music box is used up on the lawn and counts for the toy missions.
		MissionValue.ToyType used = MissionValue.ToyType.None;
		EventDispatcher.Instance.RegisterListener(EventID.OnToy, (sender, param) => used = (MissionValue.ToyType)param);
		DragFromPanel(PanelItem<EffectItemBehaviour>("MusicBox"), new Vector3(1, 1, 0));
		Assert.Equal(MissionValue.ToyType.MusicBox, used);
		Assert.Equal(1, Data.effects["MusicBox"]);
		Assert.Null(EngineHost.Find("MusicBox(Clone)(Clone)"));
	}

	// ---- inventory ----

	[Fact]
	public void FullPanelDonateAnOldItemOrBuyMorePlaces()
	{
		// A full panel and a legendary box whose roll, three toys, was kept when the game closed.
		BootPlayer(diamond: 17, edit: p =>
		{
			p.capacity = 3;
			p.rewardAcquired = new List<int> { 9 };
			PlayerPrefs.SetInt("UnboxReward_mRewardType", (int)UnboxRewardGiftType.Effect);
			PlayerPrefs.Save();
		});
		Assert.Equal("3/3", PanelItemBehaviour.Instance.status.text);
		EngineHost.Wait(1f);
		Collect(true);

		// No space: five more places cost 20 diamonds, more than held; not now goes back to the gift.
		Click("DialogNoSpace(Clone)/Dialog/Upgrade");
		Assert.Equal("20", Dialog<DialogStorageOffer>().price.text);
		Click("DialogStorageOffer(Clone)/Dialog/Slots/Ok");
		Click("DialogYesNo(Clone)/Dialog/No");
		Assert.Equal(3, Data.capacity);

		// Giving an old item away opens the donate box over the panel; a cat given pays 3 diamonds.
		Collect(false);
		Click("DialogNoSpace(Clone)/Dialog/RemoveOld");
		CatItemBehaviour item = PanelItem<CatItemBehaviour>();
		int id = item.meowProp.id;
		DragFromPanel(item, Sim.DonateBox);
		EngineHost.Wait(2f);
		Assert.Equal(20, Data.diamond);
		Assert.DoesNotContain(Data.cats, c => c.id == id);
		Assert.Equal("2/3", PanelItemBehaviour.Instance.status.text);
		Assert.Equal("20", Sim.txtDiamond.text);

		// Back closes the box; still no room for three: five more places take them.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Wait(2f);
		Assert.True(Sim.DonateBox == null);
		Collect(false);
		Click("DialogNoSpace(Clone)/Dialog/Upgrade");
		Click("DialogStorageOffer(Clone)/Dialog/Slots/Ok");
		Collect(false);
		Assert.Null(UnboxReward.Instance);
		Assert.Equal(8, Data.capacity);

		Restart();
		Assert.Equal(8, Data.capacity);
		Assert.Equal(0, Data.diamond);
		Assert.Single(Data.cats);
	}

	// A tap on the screen opens the waiting gift (first) and one more collects it.
	static void Collect(bool open)
	{
		for (int i = open ? 0 : 1; i < 2; i++)
		{
			EngineHost.SetMouse(Vector3.zero, true);
			EngineHost.Step(2);
			EngineHost.SetMouse(Vector3.zero, false);
			EngineHost.Wait(2f);
		}
	}
}
