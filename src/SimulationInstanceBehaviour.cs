using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs a garden scene (State_Simulation, _Sky, _WonderLand): the world's gardens in a row with the
/// bus stop left of the first and the world gate right of the last, the camera that swipes between
/// these stops, the HUD with the player's coins, diamonds, level and battery, the bottom bar and the
/// item panel, the donate box, the buses, the fish bowls and the first-time tutorial.
/// </summary>
public class SimulationInstanceBehaviour : MonoSingleton<SimulationInstanceBehaviour>
{
	private const string TAG = "[SimulationInstanceBehaviour] ";
	private const string GARDEN_NAME_KEY = "[GardenName]";
	private const string FINISH_TUT_MESSAGE_KEY = "FINISH_TUT_MESSAGE";
	private const int SECONDS_PER_DAY = 86400;
	private const float UI_FADE_DURATION = 0.3f;

	// GameModel.FirstTimesTutorialPhaseNumber: the daily reward gives the first cat, the first
	// match is played from a bus (the match end counts one phase), its gift is unboxed, then a cat
	// is placed, dressed and photographed.
	private const int TUTORIAL_PHASE_DAILY_REWARD = 0;
	private const int TUTORIAL_PHASE_FIRST_MATCH = 1;
	private const int TUTORIAL_PHASE_UNBOX = 2;
	private const int TUTORIAL_PHASE_PLACE_CAT = 3;
	private const int TUTORIAL_PHASE_DRESS_CAT = 4;
	private const int TUTORIAL_PHASE_TAKE_PHOTO = 5;
	private const int TUTORIAL_PHASE_END = 6;

	[Header("CAMERA")]
	public Camera MainCamera;
	public CameraBehaviour cameraBehaviour;
	public float moveDuration = 0.4f;

	[Header("GARDEN")]
	/// <summary>
	/// This world's gardens from left to right, each with its mIndex into PlayerData gardens.
	/// </summary>
	public GardenBehaviour[] gardens;
	public Transform busStop;
	public Transform worldGate;
	public BusBehaviour[] buses;
	public FoodBowlBehaviour foodBowl;
	public InputField GardenName;
	public SpriteRenderer fadeNight;
	public float fadeNightAlpha = 0.6f;

	[NonSerialized]
	public GardenBehaviour currentGarden;
	/// <summary>
	/// The unlocked gardens of this world.
	/// </summary>
	[HideInInspector]
	public List<GardenBehaviour> gardenList = new List<GardenBehaviour>();
	[NonSerialized]
	public DonateBehaviour DonateBox;

	[Header("UI")]
	public GameObject HUD;
	public CanvasGroup topUI;
	public CanvasGroup botUI;
	public GameObject missionUI;
	public Text txtCoin;
	public Text txtDiamond;
	public Text txtLevel;
	public Slider expBar;
	public Text txtBattery;
	public Text txtDailyReward;
	public GameObject coinHUD;
	public Transform CoinChild;
	public Transform DiamondChild;
	public GameObject panelMenuCamera;
	public GameObject notifyNewItem;
	public Text txtNewItem;
	public GameObject shopShortcutPanel;
	public GameObject animBtnUFO;
	public GameObject offerButton;
	public GameObject whatNew;
	public GameObject dialogPreventRayCast;
	public BlackEffect black;

	[Header("TUTORIAL")]
	public GameObject tutorialHand;
	public GameObject tutorialFinishMessage;

	[HideInInspector]
	public bool isStartMoving;
	[HideInInspector]
	public bool IsShowingUnbox;
	/// <summary>
	/// Set by the dragged cat, cloth or camera when the player starts the tutorial drag (the hand
	/// hides) and when the drag is dropped without finishing the step (the hand shows again).
	/// </summary>
	[HideInInspector]
	public bool IsFirstTimesTutorialStartDragCat;
	[HideInInspector]
	public bool IsResetFirstTimesTutorialDragCat;

	private List<Transform> stops = new List<Transform>();
	private string firstGardenName;
	private int currentStop;
	private float swipe;
	private DialogUnblockGardenBehaviour unblockDialog;
	private int userCoin, oldUserCoin;
	private int userDiamond, oldUserDiamond;
	private Coroutine coinCoroutine, diamondCoroutine;

	public bool IsInFirstTimesTutorial
	{
		get { return PlayerData.Current != null && !PlayerData.Current.HaveShowFirstTimesSimulationTutorial; }
	}

	public bool isShowShortCutPanel
	{
		get { return shopShortcutPanel != null && shopShortcutPanel.activeSelf; }
	}

	#region SCENE

	void Start()
	{
		if (MainCamera == null)
		{
			MainCamera = Camera.main;
		}
		LoadGardens();
		LoadFishBowls();
		refreshBus();
		if (MisionControl.control != null && !MissionValue.IsFirstTimePlayGame) MisionControl.control.Init();
		// The special event's part of the garden wakes reading the actions Init loaded.
		if (MissionData.Instance != null && MissionData.Instance.IsLoadSpecialMission) Instantiate(Resources.Load<GameObject>("prefabs/simulation/XmasMission"));

		firstGardenName = GardenName.text;
		GardenName.enabled = false;
		GardenName.onEndEdit.AddListener(SaveGardenName);

		oldUserCoin = userCoin = PlayerData.Current.coin;
		oldUserDiamond = userDiamond = PlayerData.Current.diamond;
		UpdateCoinAndDiamond(false);
		UpdateLevelUI();
		UpdateBatteryUI();
		updateTimeDailyReward();
		InvokeRepeating("updateTimeDailyReward", 1f, 1f);
		InvokeRepeating("UpdateBatteryUI", 1f, 1f);
		if (PlayerPrefs.GetInt(GameConsts.DEFAULT_NEW_ITEM_QUANTITY, 0) > 0)
		{
			turnOnNotifyNewItem();
		}
		PanelItemBehaviour.Instance.Init();

		MoveToStop(gardenList.Count > 0 ? stops.IndexOf(gardenList[0].transform) : 1, false);
		Debug.Log(TAG + SceneManager.GetActiveScene().name + ": " + gardenList.Count + " of " + gardens.Length
			+ " gardens open, coin " + PlayerData.Current.coin + ", diamond " + PlayerData.Current.diamond
			+ ", level " + PlayerData.Current.Level);

		// Rewards won in the match are unboxed first; the unbox calls Init when it ends.
		if (PlayerData.Current.rewardAcquired != null && PlayerData.Current.rewardAcquired.Count > 0)
		{
			UnboxReward unbox = AppManager.ShowDialog<UnboxReward>(GameConsts.DEFAULT_PREFAB_DIALOG_UNBOX_REWARD);
			if (unbox != null)
			{
				IsShowingUnbox = true;
				hideUI(false, false);
				unbox.Init(PlayerData.Current.rewardAcquired);
				return;
			}
		}
		Init();
	}

	/// <summary>
	/// Starts the play in the garden once its scene is up and any unbox is over.
	/// </summary>
	public void Init()
	{
		UpdateCoinAndDiamond(true);
		UpdateLevelUI();
		ReloadCatbook();
		offerButton.SetActive(GameConsts.TimeOffer != null && !GameConsts.TimeOffer.IsBought);

		if (IsInFirstTimesTutorial)
		{
			// A match that brought no gift to unbox is played again.
			if (GameModel.Instance.FirstTimesTutorialPhaseNumber == TUTORIAL_PHASE_UNBOX && !IsShowingUnbox)
			{
				GameModel.Instance.FirstTimesTutorialPhaseNumber = TUTORIAL_PHASE_FIRST_MATCH;
			}
			ShowFirstTimesTutorial();
		}
		else
		{
			showUI(true);
			if (PlayerData.Current.DailyRewardWeek < DialogDailyReward.MAX_WEEK
			    && PlayerData.Current.DailyRewardTime <= GameUtils.getCurrentTimeSecondLocalTime())
			{
				ShowDailyReward(false);
			}
		}
		Singleton<SoundController>.Instance.playBackgroundMusic(GameConsts.DEFAULT_SOUND_SIMULATION_BACKGROUND_MUSIC);
		Singleton<AnalyticManager>.Instance.CheckUpdateOnLauch();
	}

	/// <summary>
	/// Each garden of the scene gets its saved data and cats; the world's first garden comes open
	/// with the world.
	/// </summary>
	private void LoadGardens()
	{
		stops.Clear();
		stops.Add(busStop);
		gardenList.Clear();
		for (int i = 0; i < gardens.Length; i++)
		{
			GardenInfo info = PlayerData.Current.gardens[gardens[i].mIndex];
			if (i == 0 && !info.isUnblock)
			{
				info.isUnblock = true;
			}
			gardens[i].Init(gardens[i].mIndex, info);
			if (info.isUnblock)
			{
				gardenList.Add(gardens[i]);
			}
			stops.Add(gardens[i].transform);
		}
		stops.Add(worldGate);
	}

	/// <summary>
	/// The bowls of food left in this scene's gardens at the last save are put back.
	/// </summary>
	private void LoadFishBowls()
	{
		List<FishBowlProp> saved = FishBowlsOfScene();
		for (int i = 0; i < saved.Count; i++)
		{
			GardenBehaviour garden = GardenByIndex(saved[i].GardenIndex);
			if (garden == null || saved[i].NumOfFood <= 0)
			{
				continue;
			}
			GameObject bowl = Instantiate(foodBowl.dragItem.foodPrefab);
			bowl.transform.SetParent(garden.transform);
			bowl.GetComponent<FishBowlBehavior>().Load(saved[i]);
		}
	}

	private List<FishBowlProp> FishBowlsOfScene()
	{
		switch (SceneManager.GetActiveScene().name)
		{
			case GameConsts.DEFAULT_SCENE_SIMULATION_SKY_NAME:
				return PlayerData.Current.fishBowlsSkyGarden;
			case GameConsts.DEFAULT_SCENE_SIMULATION_WONDERLAND_NAME:
				return PlayerData.Current.fishBowlsWonderLand;
			default:
				return PlayerData.Current.fishBowls;
		}
	}

	/// <summary>
	/// The scene's list is written again from the bowls still in the gardens.
	/// </summary>
	public void saveFishBowl()
	{
		FishBowlsOfScene().Clear();
		foreach (FishBowlBehavior bowl in FindObjectsOfType<FishBowlBehavior>())
		{
			if (bowl.prop.NumOfFood > 0)
			{
				bowl.Save();
			}
		}
	}

	private GardenBehaviour GardenByIndex(int index)
	{
		for (int i = 0; i < gardens.Length; i++)
		{
			if (gardens[i].mIndex == index)
			{
				return gardens[i];
			}
		}
		return null;
	}

	void Update()
	{
		if (IsFirstTimesTutorialStartDragCat)
		{
			IsFirstTimesTutorialStartDragCat = false;
			tutorialHand.SetActive(false);
		}
		if (IsResetFirstTimesTutorialDragCat)
		{
			IsResetFirstTimesTutorialDragCat = false;
			tutorialHand.SetActive(IsInFirstTimesTutorialPhaseThree());
		}
		CheckBusRefresh();
	}

	#endregion

	#region CAMERA AND GARDENS

	/// <summary>
	/// Follows a drag on the ground: offset is the finger's world travel since the press; its side
	/// picks the stop the release swipes to. The camera stays until then, so GroundMove still tells
	/// a drag from a tap by the finger's travel.
	/// </summary>
	public void move(Vector3 offset)
	{
		isStartMoving = true;
		swipe = offset.x;
	}

	/// <summary>
	/// Ends a drag: the camera swipes to the next stop on the side away from the finger's travel.
	/// </summary>
	public void release()
	{
		if (!isStartMoving || swipe == 0)
		{
			return;
		}
		int next = currentStop + (swipe < 0 ? 1 : -1);
		swipe = 0;
		LeaveStop();
		MoveToStop(next, true);
	}

	/// <summary>
	/// Brings the camera to the garden whose index (PlayerData gardens) is given, when it is in
	/// this scene.
	/// </summary>
	public void MoveToGarden(int gardenIndex)
	{
		GardenBehaviour garden = GardenByIndex(gardenIndex);
		if (garden == null)
		{
			return;
		}
		closePanelItem();
		LeaveStop();
		MoveToStop(stops.IndexOf(garden.transform), true);
	}

	private void LeaveStop()
	{
		currentGarden = null;
		if (unblockDialog != null && unblockDialog.IsActive())
		{
			unblockDialog.disable();
		}
	}

	private void MoveToStop(int index, bool tween)
	{
		currentStop = Mathf.Clamp(index, 0, stops.Count - 1);
		isStartMoving = true;
		Vector3 target = MainCamera.transform.position;
		target.x = stops[currentStop].position.x;
		if (tween)
		{
			MainCamera.transform.DOKill();
			MainCamera.transform.DOMoveX(target.x, moveDuration).SetEase(Ease.OutQuad).OnComplete(ArriveAtStop);
		}
		else
		{
			MainCamera.transform.position = target;
			ArriveAtStop();
		}
	}

	/// <summary>
	/// On a garden, its name shows and a locked garden offers itself for sale.
	/// </summary>
	private void ArriveAtStop()
	{
		isStartMoving = false;
		currentGarden = stops[currentStop].GetComponent<GardenBehaviour>();
		if (currentGarden == null)
		{
			GardenName.gameObject.SetActive(false);
			return;
		}
		GardenName.gameObject.SetActive(true);
		GardenName.text = PlayerPrefs.GetString(GARDEN_NAME_KEY + currentGarden.mInfo.mID, DefaultGardenName(currentGarden));
		if (!currentGarden.mInfo.isUnblock)
		{
			if (unblockDialog == null)
			{
				unblockDialog = AppManager.ShowDialog<DialogUnblockGardenBehaviour>(GameConsts.DEFAULT_PREFAB_DIALOG_UNBLOCK_GARDEN);
			}
			if (unblockDialog != null)
			{
				AppManager.SetDefaultDialogPosition(unblockDialog.transform.parent.gameObject);
				unblockDialog.enable();
			}
		}
	}

	private string DefaultGardenName(GardenBehaviour garden)
	{
		string[] titles = Singleton<GameText>.Instance.UNLOCKGARDENTITLES;
		if (garden.mIndex >= 1 && titles != null && garden.mIndex - 1 < titles.Length)
		{
			return titles[garden.mIndex - 1];
		}
		return firstGardenName;
	}

	/// <summary>
	/// A new garden name is kept; an empty one has already been put back by GardenNameController.
	/// </summary>
	private void SaveGardenName(string value)
	{
		GardenName.enabled = false;
		if (currentGarden == null || string.IsNullOrEmpty(value))
		{
			return;
		}
		PlayerPrefs.SetString(GARDEN_NAME_KEY + currentGarden.mInfo.mID, GardenName.text);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Night falls over the gardens and lifts again after duration seconds.
	/// </summary>
	public void EnableFadeNight(float duration)
	{
		fadeNight.DOKill();
		fadeNight.gameObject.SetActive(true);
		fadeNight.DOFade(fadeNightAlpha, 1f);
		MonoSingleton<AppManager>.Instance.SafeRunAction(() =>
		{
			fadeNight.DOFade(0f, 1f).OnComplete(() => fadeNight.gameObject.SetActive(false));
		}, duration);
	}

	#endregion

	#region CATS

	public int GetTotalCat()
	{
		return AllCatsInData().Count;
	}

	/// <summary>
	/// The skins of every cat the player has, in the gardens and in the item panel.
	/// </summary>
	public List<MeowSkin> AllCatsInData()
	{
		List<MeowSkin> skins = new List<MeowSkin>();
		for (int i = 0; i < PlayerData.Current.gardens.Count; i++)
		{
			if (PlayerData.Current.gardens[i].catList == null)
			{
				continue;
			}
			foreach (KeyValuePair<int, MeowProperties> pair in PlayerData.Current.gardens[i].catList)
			{
				skins.Add(pair.Value.skin);
			}
		}
		for (int i = 0; i < PlayerData.Current.cats.Count; i++)
		{
			skins.Add(PlayerData.Current.cats[i].skin);
		}
		return skins;
	}

	/// <summary>
	/// The cat book counts the cats owned.
	/// </summary>
	public void ReloadCatbook()
	{
		PlayerData.Current.totalcats = GetTotalCat();
	}

	#endregion

	#region BUS

	/// <summary>
	/// Each bus shows while its slot holds a mode; an empty slot is a bus that is away.
	/// </summary>
	public void refreshBus()
	{
		for (int i = 0; i < buses.Length; i++)
		{
			buses[i].Refresh();
		}
	}

	/// <summary>
	/// One bus away comes back each refresh period.
	/// </summary>
	private void CheckBusRefresh()
	{
		BusProperties[] pro = PlayerData.Current.buspro;
		if (pro == null || GameUtils.getCurrentTimeSecond() < PlayerData.Current.timerefreshbus)
		{
			return;
		}
		int empty = Array.IndexOf(pro, null);
		if (empty < 0)
		{
			return;
		}
		pro[empty] = new BusProperties(GameConsts.randomMode());
		PlayerData.Current.timerefreshbus = GameUtils.getCurrentTimeSecond() + GameModel.Instance.TIME_REFRESH_MODE;
		refreshBus();
	}

	/// <summary>
	/// With every bus away the player is offered to call them back with diamonds.
	/// </summary>
	public void CheckBusIsEmptyAll()
	{
		BusProperties[] pro = PlayerData.Current.buspro;
		if (pro == null || Array.Exists(pro, p => p != null))
		{
			return;
		}
		hideUI(false, true);
		AppManager.ShowDialog(GameConsts.DEFAULT_PREFAB_DIALOG_MORE_MISSION);
	}

	#endregion

	#region HUD

	public void UpdateCoinAndDiamond(bool withAnim = false)
	{
		if (ShopManager.Instance != null)
		{
			ShopManager.Instance.UpdateCoinsAndDiamonds(withAnim);
		}
		updateCoin(withAnim);
		updateDiamond(withAnim);
	}

	public void updateCoin(bool withAnim = false)
	{
		userCoin = PlayerData.Current.coin;
		updateTextCoin(withAnim);
	}

	public void updateDiamond(bool withAnim = false)
	{
		userDiamond = PlayerData.Current.diamond;
		if (diamondCoroutine != null)
		{
			StopCoroutine(diamondCoroutine);
		}
		diamondCoroutine = StartCoroutine(CountText(txtDiamond, oldUserDiamond, userDiamond, withAnim));
		oldUserDiamond = userDiamond;
	}

	/// <summary>
	/// Adds to the shown coin total only; PlayerData is not changed here.
	/// </summary>
	public void bonusCoin(int bonus)
	{
		userCoin += bonus;
		updateTextCoin(true);
	}

	private void updateTextCoin(bool withAnim)
	{
		if (coinCoroutine != null)
		{
			StopCoroutine(coinCoroutine);
		}
		coinCoroutine = StartCoroutine(CountText(txtCoin, oldUserCoin, userCoin, withAnim));
		oldUserCoin = userCoin;
	}

	/// <summary>
	/// Counts the text from one value to the other a step a frame: by 1, or by a sixtieth of the
	/// change when it is above 120.
	/// </summary>
	private IEnumerator CountText(Text text, int from, int to, bool withAnim)
	{
		int unit = to < from ? -1 : 1;
		if (Math.Abs(to - from) > 120)
		{
			unit = (to - from) / 60;
		}
		int current = from;
		while (withAnim && current != to && (unit > 0 ? current < to : current > to))
		{
			text.text = current.ToString();
			current += unit;
			yield return null;
		}
		text.text = to.ToString();
	}

	public void UpdateLevelUI()
	{
		int level = PlayerData.Current.Level;
		txtLevel.text = level.ToString();
		expBar.maxValue = GameModel.Instance.levelConfig[Mathf.Clamp(level, 1, GameConsts.MAX_LEVEL) - 1];
		expBar.value = PlayerData.Current.exp;
	}

	public void UpdateBatteryUI()
	{
		txtBattery.text = PlayerData.Current.battery + "/" + CameraBehaviour.BATTERY_MAX;
	}

	/// <summary>
	/// Adds exp as the match end does: surplus carries into the next levels, and at the top level
	/// exp stops at the level's need. A level-up unlocks its items and packs and calls the buses.
	/// </summary>
	public void calculateLevelUp(int currentLevel, int currentExp, int expearn)
	{
		currentExp += expearn;
		int requiredExp = GameModel.Instance.levelConfig[currentLevel - 1];
		bool islevelup = false;
		while (currentExp >= requiredExp)
		{
			if (currentLevel >= GameConsts.MAX_LEVEL)
			{
				currentExp = requiredExp;
				break;
			}
			islevelup = true;
			currentLevel++;
			currentExp -= requiredExp;
			requiredExp = GameModel.Instance.levelConfig[currentLevel - 1];
		}
		PlayerData.Current.Level = currentLevel;
		PlayerData.Current.exp = currentExp;
		if (islevelup)
		{
			GameConsts.IsJustLevelUp = true;
			Singleton<AnalyticManager>.Instance.SetLevelUpEvent(currentLevel);
			if (currentLevel == 2) Singleton<AnalyticManager>.Instance.EngageLevel2UserABTesting();
			PlayerData.Current.levelReachInWeek = currentLevel;
			PlayerData.Current.numofnewitemunlocked = GameModel.Instance.GetNumOfItemUnlockAtLevel(currentLevel);
			GameModel.Instance.loadUserPack(currentLevel);
			GameModel.Instance.refreshFullMode();
			refreshBus();
			EventDispatcher.Instance.PostEvent(EventID.OnLevelUp);
		}
		UpdateLevelUI();
		PlayerData.Save();
	}

	public void ShowCoinFlyEffect(Vector3 start, int count, float speed, string sortingLayer, int sortingOrder)
	{
		StartCoroutine(FlyEffect(GlobalObjectPool.objectsIndex.coinFly, CoinChild, start, count, speed, sortingLayer, sortingOrder));
	}

	public void ShowDiamondFlyEffect(Vector3 start, int count, float speed, string sortingLayer, int sortingOrder)
	{
		StartCoroutine(FlyEffect(GlobalObjectPool.objectsIndex.diamondFly, DiamondChild, start, count, speed, sortingLayer, sortingOrder));
	}

	public void ShowFishFlyEffect(Vector3 start, int count, float speed, string sortingLayer, int sortingOrder)
	{
		StartCoroutine(FlyEffect(GlobalObjectPool.objectsIndex.fish, foodBowl.transform, start, count, speed, sortingLayer, sortingOrder));
	}

	/// <summary>
	/// count pieces, a tenth of a second apart, spread within 2 units of start, fly to the target.
	/// </summary>
	private IEnumerator FlyEffect(GlobalObjectPool.objectsIndex index, Transform target, Vector3 start, int count, float speed, string sortingLayer, int sortingOrder)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject obj = Singleton<GlobalObjectPool>.Instance.getFromPool(index, true);
			Vector3 pos = start + UnityEngine.Random.insideUnitSphere * 2;
			pos.z = 0;
			obj.transform.position = pos;
			foreach (Renderer r in obj.GetComponentsInChildren<Renderer>())
			{
				r.sortingLayerName = sortingLayer;
				r.sortingOrder = sortingOrder;
			}
			FlyToTargetBehaviour fly = obj.GetComponent<FlyToTargetBehaviour>();
			fly.multipleSpeed = speed;
			fly.SetFlyTo(target.position);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// The badge on the item button counts the new items not yet seen.
	/// </summary>
	public void turnOnNotifyNewItem()
	{
		notifyNewItem.SetActive(true);
		txtNewItem.text = PlayerPrefs.GetInt(GameConsts.DEFAULT_NEW_ITEM_QUANTITY, 0).ToString();
	}

	#endregion

	#region DAILY REWARD

	/// <summary>
	/// Time of the next daily reward, local seconds; 0 once the current one has been claimed.
	/// </summary>
	public void setNextTimeReceiveDailyReward(int time)
	{
		PlayerData.Current.DailyRewardTime = time;
	}

	/// <summary>
	/// After a claim the calendar moves to the next day (a week is 7 days) and the next reward
	/// comes a day later; the HUD shows the time left (each second, from Start).
	/// </summary>
	public void updateTimeDailyReward()
	{
		PlayerData data = PlayerData.Current;
		int now = GameUtils.getCurrentTimeSecondLocalTime();
		if (data.DailyRewardTime == 0)
		{
			data.DailyRewardDay++;
			if (data.DailyRewardDay >= DialogDailyReward.MAX_DAY_PER_WEEK)
			{
				data.DailyRewardDay = 0;
				data.DailyRewardWeek++;
			}
			data.DailyRewardTime = now + SECONDS_PER_DAY;
			data.DailyRewardTimeToPush = data.DailyRewardTime;
			PlayerData.Save();
		}
		string hour = string.Empty, min = string.Empty, sec = string.Empty;
		GameUtils.formatTimeHHMM(Math.Max(0, data.DailyRewardTime - now), ref hour, ref min, ref sec);
		txtDailyReward.text = hour + ":" + min + ":" + sec;
	}

	/// <summary>
	/// The HUD's daily reward: the calendar with the time to the next reward, claimable once it is
	/// due; nothing once the last week is over.
	/// </summary>
	public void OnTouchDailyRewardButton()
	{
		if (PlayerData.Current.DailyRewardWeek >= DialogDailyReward.MAX_WEEK)
		{
			return;
		}
		Singleton<SoundController>.Instance.playButtonSound();
		ShowDailyReward(false, true);
	}

	/// <summary>
	/// Opens the daily reward of the current week and day (datasA/dailyreward: one entry a week);
	/// with countdown, the calendar that waits for the next reward.
	/// </summary>
	public void ShowDailyReward(bool tutorial, bool countdown = false)
	{
		TextAsset text = Resources.Load<TextAsset>(GameModel.Instance.DataPathA + "dailyreward");
		List<object> weeks = text == null ? null : Json.Deserialize(text.text) as List<object>;
		if (weeks == null || weeks.Count == 0)
		{
			Debug.LogWarning(TAG + "no daily reward data");
			return;
		}
		hideUI(true, true);
		DialogDailyReward dialog = AppManager.ShowDialog<DialogDailyReward>(GameConsts.DEFAULT_PREFAB_DIALOG_DAILY_REWARD);
		if (dialog == null)
		{
			return;
		}
		object week = weeks[PlayerData.Current.DailyRewardWeek % weeks.Count];
		if (countdown)
		{
			dialog.Show(week);
			return;
		}
		dialog.Show(PlayerData.Current.DailyRewardWeek, PlayerData.Current.DailyRewardDay, week, tutorial);
	}

	#endregion

	#region UI

	/// <summary>
	/// HUD, top and bottom bars and the mission board show; with anim the bars fade in.
	/// </summary>
	public void showUI(bool withAnim = false)
	{
		dialogPreventRayCast.SetActive(false);
		HUD.SetActive(true);
		EnableTouchHUD();
		ShowGroup(topUI, withAnim);
		ShowGroup(botUI, withAnim);
		ShowMissionUI();
	}

	/// <summary>
	/// Everything hides, the HUD too unless keepHUD; a dialog usually opens next.
	/// </summary>
	public void hideUI(bool keepHUD, bool withAnim = false)
	{
		HUD.SetActive(keepHUD);
		HideGroup(topUI, withAnim);
		HideGroup(botUI, withAnim);
		HideMissionUI();
		HideShopShortcutPanel();
	}

	/// <summary>
	/// The bottom bar hides, and the top bar with it when hideTop.
	/// </summary>
	public void hideBotUI(bool hideTop, bool withAnim = false)
	{
		HideGroup(botUI, withAnim);
		if (hideTop)
		{
			HideGroup(topUI, withAnim);
		}
	}

	/// <summary>
	/// The HUD stays in view while the rest gives way to the mission board.
	/// </summary>
	public void ShowHUDDisableUI()
	{
		hideUI(true, true);
	}

	/// <summary>
	/// The HUD shows but its buttons take no touch, e.g. under a dialog that spends from it.
	/// </summary>
	public void DisableTouchHUD()
	{
		HUD.GetComponent<CanvasGroup>().blocksRaycasts = false;
	}

	private void EnableTouchHUD()
	{
		HUD.GetComponent<CanvasGroup>().blocksRaycasts = true;
	}

	public void ShowMissionUI()
	{
		missionUI.SetActive(true);
	}

	public void HideMissionUI()
	{
		missionUI.SetActive(false);
	}

	private void ShowGroup(CanvasGroup group, bool withAnim)
	{
		group.DOKill();
		group.gameObject.SetActive(true);
		group.blocksRaycasts = true;
		if (withAnim)
		{
			group.DOFade(1f, UI_FADE_DURATION);
		}
		else
		{
			group.alpha = 1f;
		}
	}

	private void HideGroup(CanvasGroup group, bool withAnim)
	{
		group.DOKill();
		group.blocksRaycasts = false;
		if (withAnim && group.gameObject.activeInHierarchy)
		{
			group.DOFade(0f, UI_FADE_DURATION).OnComplete(() => group.gameObject.SetActive(false));
		}
		else
		{
			group.alpha = 0f;
			group.gameObject.SetActive(false);
		}
	}

	public void HideShopShortcutPanel()
	{
		shopShortcutPanel.SetActive(false);
	}

	/// <summary>
	/// The messages over the garden close before a cat's panel opens.
	/// </summary>
	public void closePanelMessage()
	{
		whatNew.SetActive(false);
		HideShopShortcutPanel();
	}

	/// <summary>
	/// The settings button: the options dialog, as the language picker reopens it.
	/// </summary>
	public void OnTouchOptionButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		AppManager.ShowDialog<DialogOptionBehaviour>(GameConsts.DEFAULT_PREFAB_DIALOG_OPTION).Refresh();
	}

	/// <summary>
	/// The coin counter's button: the coin shop (diamonds for coins); its close brings the UI back.
	/// </summary>
	public void OnTouchCoinShopButton()
	{
		ShowDialogOverGarden(GameConsts.DEFAULT_PREFAB_DIALOG_COIN_SHOP);
	}

	/// <summary>
	/// The free stuff button: like, follow and rate for coins and a cat.
	/// </summary>
	public void OnTouchFreeStuffButton()
	{
		ShowDialogOverGarden(GameConsts.DEFAULT_PREFAB_DIALOG_FREE_STUFF);
	}

	/// <summary>
	/// The Halloween pack button: the pack offer, bought in the store.
	/// </summary>
	public void OnTouchHalloweenPackButton()
	{
		ShowDialogOverGarden(GameConsts.DEFAULT_PREFAB_DIALOG_HALLOWEEN_PACK);
	}

	private void ShowDialogOverGarden(string path)
	{
		Singleton<SoundController>.Instance.playButtonSound();
		hideUI(false, true);
		AppManager.ShowDialog(path);
	}

	/// <summary>
	/// The e-cards button: the e-cards screen, whose back returns to this world's garden.
	/// </summary>
	public void OnTouchECardsButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene(GameConsts.DEFAULT_SCENE_ECARDS_NAME, 50);
	}

	/// <summary>
	/// The item button: the item panel slides up in place of the bottom bar and its badge clears.
	/// </summary>
	public void openPanelItem()
	{
		if (PanelItemBehaviour.Instance.IsOpening())
		{
			return;
		}
		Singleton<SoundController>.Instance.playButtonSound();
		PlayerPrefs.SetInt(GameConsts.DEFAULT_NEW_ITEM_QUANTITY, 0);
		notifyNewItem.SetActive(false);
		hideBotUI(false, true);
		PanelItemBehaviour.Instance.appear();
		PanelItemBehaviour.Instance.OpenTabCat();
	}

	/// <summary>
	/// The item panel slides away (an open donate box leaves with it) and the bottom bar returns.
	/// </summary>
	public void closePanelItem()
	{
		if (DonateBox != null)
		{
			DonateBox.cancelDonate();
		}
		if (!PanelItemBehaviour.Instance.IsOpening() || IsInFirstTimesTutorialPhaseThree())
		{
			return;
		}
		GameConsts.IsClosingPanelItem = true;
		PanelItemBehaviour.Instance.disappear();
		ShowGroup(botUI, true);
	}

	/// <summary>
	/// The donate box comes up over the open item panel; when it leaves, endAction runs, or the UI
	/// and the food bowl come back.
	/// </summary>
	public void ShowDonateBox(Action endAction)
	{
		GameObject go = AppManager.SafeInstantiate(GameConsts.DEFAULT_PREFAB_DIALOG_DONATE_BOX);
		if (go == null)
		{
			showUI(true);
			return;
		}
		AppManager.SetDefaultDialogPosition(go);
		hideUI(true, true);
		foodBowl.gameObject.SetActive(false);
		DonateBox = go.GetComponentInChildren<DonateBehaviour>();
		DonateBox.enable(endAction);
		DonateBox.show();
		PanelItemBehaviour.Instance.OpenTabCat();
	}

	public void OpenShop(OpenShopTo shopMovingTo = OpenShopTo.None, Action OnCompletedCloseShop = null, Action OnCompletedOpenShop = null)
	{
		hideUI(false, true);
		ShopManager.Instance.OpenShop(shopMovingTo, OnCompletedOpenShop, OnCompletedCloseShop);
	}

	/// <summary>
	/// Back key with no dialog open: the donate box, the item panel and the cat's panel close first,
	/// otherwise the app goes to the background.
	/// </summary>
	public void OnTouchBackKey()
	{
		if (DonateBox != null)
		{
			DonateBox.cancelDonate();
		}
		else if (PanelItemBehaviour.Instance.IsOpening())
		{
			closePanelItem();
		}
		else if (Singleton<DressingRoomBehaviour>.Instance.state != DressingRoomBehaviour.DressingRoomState.Disappear)
		{
			Singleton<DressingRoomBehaviour>.Instance.HidePanel();
		}
		else
		{
			MonoSingleton<AppManager>.Instance.CustomApplicationQuit();
		}
	}

	/// <summary>
	/// The garden's own texts are read again in the language just chosen.
	/// </summary>
	public void LoadLanguage()
	{
		if (currentGarden != null)
		{
			GardenName.text = PlayerPrefs.GetString(GARDEN_NAME_KEY + currentGarden.mInfo.mID, DefaultGardenName(currentGarden));
		}
		updateTimeDailyReward();
	}

	#endregion

	#region TUTORIAL

	public bool IsInFirstTimesTutorialPhaseOne()
	{
		return IsInFirstTimesTutorial && GameModel.Instance.FirstTimesTutorialPhaseNumber == TUTORIAL_PHASE_DAILY_REWARD;
	}

	/// <summary>
	/// Placing, dressing and photographing a cat.
	/// </summary>
	public bool IsInFirstTimesTutorialPhaseThree()
	{
		int phase = GameModel.Instance.FirstTimesTutorialPhaseNumber;
		return IsInFirstTimesTutorial && phase >= TUTORIAL_PHASE_PLACE_CAT && phase < TUTORIAL_PHASE_END;
	}

	public void FinishFirstTimeTutorialPart()
	{
		GameModel.Instance.FirstTimesTutorialPhaseNumber++;
		PlayerData.Save();
		Singleton<AnalyticManager>.Instance.SetTutorialEvent(string.Empty, GameModel.Instance.FirstTimesTutorialPhaseNumber);
		ShowFirstTimesTutorial();
	}

	/// <summary>
	/// Shows the step of the tutorial the player is at; the language is chosen before the first.
	/// </summary>
	public void ShowFirstTimesTutorial()
	{
		if (!IsInFirstTimesTutorial)
		{
			return;
		}
		tutorialHand.SetActive(false);
		switch (GameModel.Instance.FirstTimesTutorialPhaseNumber)
		{
			case TUTORIAL_PHASE_DAILY_REWARD:
				hideUI(true, false);
				black.turnOn();
				if (!PlayerData.Current.HaveSelectLanguage)
				{
					AppManager.ShowDialog(GameConsts.DEFAULT_PREFAB_DIALOG_LANGUAGE_SELECT);
					return;
				}
				dialogPreventRayCast.SetActive(true);
				ShowDailyReward(true);
				break;
			case TUTORIAL_PHASE_FIRST_MATCH:
				showUI(true);
				MoveToStop(0, true);
				PointHandAt((Array.Find(buses, bus => bus.body.activeSelf) ?? buses[0]).transform.position);
				break;
			case TUTORIAL_PHASE_PLACE_CAT:
				openPanelItem();
				PointHandAt(PanelItemBehaviour.Instance.tutorialPos.position);
				break;
			case TUTORIAL_PHASE_DRESS_CAT:
				openPanelItem();
				PanelItemBehaviour.Instance.OpenTabCloth();
				PointHandAt(PanelItemBehaviour.Instance.tutorialPos.position);
				break;
			case TUTORIAL_PHASE_TAKE_PHOTO:
				PanelItemBehaviour.Instance.disappear();
				showUI(true);
				PointHandAt(panelMenuCamera.transform.position);
				break;
		}
	}

	private void PointHandAt(Vector3 position)
	{
		position.z = tutorialHand.transform.position.z;
		tutorialHand.transform.position = position;
		tutorialHand.SetActive(true);
	}

	/// <summary>
	/// The tutorial is over once its photo is kept or thrown away: the message shows for a while
	/// and the garden is the player's.
	/// </summary>
	public void ShowFinishTutorialMessage()
	{
		PlayerPrefs.SetInt(FINISH_TUT_MESSAGE_KEY, 1);
		PlayerPrefs.Save();
		PlayerData.Current.HaveShowFirstTimesSimulationTutorial = true;
		PlayerData.Save();
		Singleton<AnalyticManager>.Instance.SetTutorialEvent("_FINISH", TUTORIAL_PHASE_END);
		tutorialHand.SetActive(false);
		tutorialFinishMessage.SetActive(true);
		MonoSingleton<AppManager>.Instance.SafeRunAction(() => tutorialFinishMessage.SetActive(false), 3f);
	}

	#endregion
}
