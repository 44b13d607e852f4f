/*
 * Runs a gift-box opening sequence. One of the public Init overloads stores either a queue of gift
 * ids or a daily-reward dictionary, and Start reads that data to choose the tutorial, daily or
 * queued path. A setup method picks the reward and spawns its hidden visual under the box
 * animation. Randomly rolled choices are written to PlayerPrefs, so reopening the same gift reuses
 * them. Update then steps a state machine: appear animation, wait for a tap, explode animation, an
 * optional ad offer to double the amount, then a tap to collect. Collecting credits PlayerData
 * from the shared fields mRewardType, mRewardNum, mGiftID and mRewardData, removes the gift from
 * the queue, and either opens the next gift or tears everything down in End.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System;

#region UnboxReward

public class UnboxReward : MonoBehaviour {

	/// <summary>
	/// Set by Init and cleared by both OnDestroy and End.
	/// </summary>
	public static UnboxReward Instance = null;

	/// <summary>
	/// Only APPEAR, OPENBOX and EXPLODEBOX start a box animation in switchState. In DISCONNECT and
	/// DOUBLEGIFTWAITING, Update does nothing, so only an outside call (IgnoreReciveDouble,
	/// DoWatchVideo, DoDoubleReward) moves the sequence on.
	/// </summary>
	public enum UnboxState {
		APPEAR,
		OPENBOX,
		EXPLODEBOX,
		RECEIVEGIFT,
		DISCONNECT,
		DOUBLEGIFT,
		DOUBLEGIFTWAITING
	}

	/// <summary>
	/// SetUpAnim replaces this with the component on the newly spawned box prefab, and Update polls
	/// it for the end of each animation.
	/// </summary>
	public SpineAnimationBehaviour mRewardAnim;

	public Transform boxHolder;
	public Transform mRewardHolder;
	public RectTransform mImageHolder;
	public GameObject mRewardAuraBot;
	public GameObject mRewardAuraTop;
	public Transform mRewardCount;
	public TextMesh mRewardTxt;
	public TextMesh mRewardLeft;
	public TextMesh mRewardTaptoOpen;
	public Transform mRewardNeoLight;

	public CanvasGroup  doubleRewardCanvas;
	public Text DoubleRewardText;

	string mAnimName;

	public UnboxState state = UnboxState.APPEAR;

	/// <summary>
	/// These stay -1 until a setup method fills them in. mRewardType holds an UnboxRewardGiftType
	/// cast to int, and AddReward reads all three when the gift is collected.
	/// </summary>
	int mRewardType = -1;
	int mRewardNum = -1;
	int mGiftID = -1;
	/// <summary>
	/// End reads these two flags to decide whether to show the legendary-cat rating prompt.
	/// </summary>
	bool HaveReceiveRewardCat = false;
	bool HaveReceiveLegendaryCat = false;
	/// <summary>
	/// Filled in only when SetUpRewardGift makes a fresh roll. On a retry it stays -1, and End
	/// shows the level rating dialog only when it is above zero.
	/// </summary>
	int RateAtLevel = -1;

	/// <summary>
	/// Index 0 holds the chosen item for the current gift: a cat id, power-up name or effect id as
	/// a string, or a ShopItemProperty for cloth. AddReward casts data[0] according to the reward
	/// type, and each OpenBox variant clears the list first.
	/// </summary>
	System.Collections.ArrayList mRewardData = new System.Collections.ArrayList();
	/// <summary>
	/// A queue of gift ids whose front element is the gift being opened. The list is held by
	/// reference, so removals here also shrink the caller's list.
	/// </summary>
	List<int> mRewardList;

	Dictionary<string, object> DailyRewardData;
	bool IsDailyRewardGift = false;

	GameObject rewardObj;

	/// <summary>
	/// False from Init until End finishes its teardown.
	/// </summary>
	protected bool isCompletedUnboxReward = true;
	
	public void OnDestroy() {
		Instance = null;
	}

	/// <summary>
	/// Shared setup for both public overloads. The parent object is re-activated because
	/// OnReceiveFail deactivates it.
	/// </summary>
	void Init() {
		Instance = this;
		this.transform.parent.gameObject.SetActive(true);
		
		mRewardAuraBot.SetActive(false);
		mRewardAuraTop.SetActive(false);
		isCompletedUnboxReward = false;
		DoubleRewardText.text = Singleton<GameText>.Instance.TEXT_DOUBLE_REWARD;
	}

	public void Init(List<int> rewardlist) {
		Init();
		mRewardList = rewardlist;
		IsDailyRewardGift = false;
	}

	/// <summary>
	/// Keys read from this dictionary elsewhere: "giftid", "reward", "quatity", "name" and
	/// "branch".
	/// </summary>
	public void Init(Dictionary<string, object> data) {
		Init();
		DailyRewardData = data;
		IsDailyRewardGift = true;
	}

	/// <summary>
	/// Start relies on one of the Init overloads having run first. The tutorial check comes before
	/// the daily-reward check, and the queued path runs only when neither applies.
	/// </summary>
	void Start () {
		mRewardNeoLight.localScale *= GameModel.Instance.GlobalScale;
		boxHolder.localScale *= GameModel.Instance.GlobalScale;

		mRewardLeft.text = Singleton<GameText>.Instance.TEXT_UNBOXREWARD_LEFT;
		mRewardTaptoOpen.text = Singleton<GameText>.Instance.TEXT_UNBOXREWARD_TAP_TO_CONTINUE;

		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorial) {
			// hide reward left text
			this.mRewardCount.gameObject.SetActive(false);
			OpenBoxTutorial();
			return;
		}

		if (IsDailyRewardGift) {
			// hide reward left text
			this.mRewardCount.gameObject.SetActive(false);
			OpenBoxDailyReward(DailyRewardData);
			return;
		}

		updateRewardLeft();
        
		// Only gift ids 7 through 9 open a box. A null or empty queue, or any other front id, goes
		// straight to End. checkRemainGifts applies the same test.
		if (mRewardList != null && mRewardList.Count > 0 && mRewardList[0] >= 7 && mRewardList[0] <= 9) {
			OpenBoxGift();
		} else {
			End();
		}
	}

	/// <summary>
	/// Shows how many gifts remain after the current one. For example, a queue of 3 shows "02", and
	/// a single gift hides the counter.
	/// </summary>
	void updateRewardLeft() {
		if (mRewardList.Count > 1) {
			updateTextMesh(mRewardTxt, mRewardList.Count - 1);
		} else {
			this.mRewardCount.gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
		// Each handler polls input or animation state every frame and moves to the next state once
		// its condition is met.
		switch (state) {
		case UnboxState.APPEAR:
			updateBoxAppear();
			break;
		case UnboxState.DISCONNECT:
			break;
		case UnboxState.EXPLODEBOX:
			updateBoxExplode();
			break;
		case UnboxState.OPENBOX:
			updateOpenBox();
			break;
		case UnboxState.RECEIVEGIFT:
			updateBoxReceiveGift();
			break;
		case UnboxState.DOUBLEGIFT:
			updateBoxDoubleGift();
			break;
		case UnboxState.DOUBLEGIFTWAITING:
			break;
		}
	}

	/// <summary>
	/// The offer panel is reset to alpha 0 here so the later DOFade in updateBoxDoubleGift starts
	/// from transparent.
	/// </summary>
	void updateBoxAppear() {
		if (mRewardAnim != null && mRewardAnim.IsEndOfAnimation()) {
			doubleRewardCanvas.gameObject.SetActive (false);
			doubleRewardCanvas.alpha = 0;
			switchState (UnboxState.OPENBOX);
		}
	}

	/// <summary>
	/// Declines the doubling offer, but only while the sequence is waiting on it. The state
	/// switches first so a tap can collect at once, while the panel slides down to y -1000 and is
	/// hidden when the tween completes.
	/// </summary>
	public void IgnoreReciveDouble(){
		if (this.state == UnboxState.DOUBLEGIFTWAITING) {
			switchState (UnboxState.RECEIVEGIFT);
			doubleRewardCanvas.transform.DOKill ();
			doubleRewardCanvas.transform.DOLocalMoveY (-1000, 0.5f).SetEase (Ease.InBack).OnComplete (() => {
				this.doubleRewardCanvas.gameObject.SetActive (false);
			});
		}
	}

	void updateOpenBox() {
		// The button or touch is polled as held, not as a fresh press.
		if (Input.GetMouseButton(0) || Input.touchCount > 0) {
			mRewardTaptoOpen.gameObject.SetActive(false);
			Singleton<SoundController>.Instance.playSound(39);
			switchState(UnboxState.EXPLODEBOX);
		}
	}

	/// <summary>
	/// When the explode animation ends, the auras and the reward visuals, hidden since SetUpAnim,
	/// are revealed.
	/// </summary>
	void updateBoxExplode() {
		if (mRewardAnim != null && mRewardAnim.IsEndOfAnimation()) {
			mRewardAuraBot.SetActive(true);
			mRewardAuraTop.SetActive(true);
			mRewardHolder.gameObject.SetActive(true);
			mImageHolder.gameObject.SetActive(true);

			switchState(UnboxState.DOUBLEGIFT);
		}
	}

	/// <summary>
	/// Runs for one frame. For Coin, Diamond or Fish with a ready ad, it slides the panel from y
	/// -1000 to -160, fades it in and waits. Any other case goes straight to RECEIVEGIFT. The state
	/// is set directly because no box animation changes.
	/// </summary>
	void updateBoxDoubleGift(){
		if (mRewardType == (int)UnboxRewardGiftType.Coin || mRewardType == (int)UnboxRewardGiftType.Diamond || mRewardType == (int)UnboxRewardGiftType.Fish) {
			if(Singleton<AdsManager>.Instance.GetIsReady(AdsId.doubleReward)){
				this.state = UnboxState.DOUBLEGIFTWAITING;
				this.doubleRewardCanvas.transform.DOKill ();
				this.doubleRewardCanvas.transform.localPosition = new Vector3 (this.doubleRewardCanvas.transform.localPosition.x, -1000, this.doubleRewardCanvas.transform.localPosition.z);
				this.doubleRewardCanvas.transform.DOLocalMoveY (-160, 0.5f).SetEase (Ease.OutBack);
				this.doubleRewardCanvas.gameObject.SetActive (true);
				this.doubleRewardCanvas.DOFade (1, 0.5f);
			}else{
				state = UnboxState.RECEIVEGIFT;
			}
		}else {
			state = UnboxState.RECEIVEGIFT;
		}		
	}

	/// <summary>
	/// Doubles the amount before AddReward credits it, so the doubled value is what gets saved; for
	/// example, 50 becomes 100. The label updated is the TextMesh on rewardObj's first child, the
	/// same one AddObject wrote to. Any exception while updating the label is swallowed.
	/// </summary>
	public void DoDoubleReward(){
		mRewardNum *= 2;
		try{
			Transform optilayout = this.rewardObj.transform.GetChild(0);
			TextMesh txt = optilayout.GetComponent<TextMesh>();
			if(txt != null){
				txt.text = mRewardNum.ToString();
			}
		}catch(Exception){
			
		}
		this.doubleRewardCanvas.gameObject.SetActive (false);
		Singleton<AnalyticManager>.Instance.SetDoubleRewardEvent (((UnboxRewardGiftType)mRewardType).ToString ());
		state = UnboxState.RECEIVEGIFT;
	}

	public void DoWatchVideo(){
		// The first callback doubles the reward. The second dismisses the panel the same way
		// IgnoreReciveDouble does.
		Singleton<AdsManager>.Instance.ShowRewardedVideoAds (AdsId.doubleReward, () => {
			DoDoubleReward();
		}, () => {
			switchState (UnboxState.RECEIVEGIFT);
			this.doubleRewardCanvas.transform.DOKill ();
			this.doubleRewardCanvas.transform.DOLocalMoveY (-1000, 0.5f).SetEase (Ease.InBack).OnComplete (() => {
				this.doubleRewardCanvas.gameObject.SetActive (false);
			});
		}, null);
	}

	void updateBoxReceiveGift() {
		if (Input.GetMouseButton(0) || Input.touchCount > 0) {
			
			// The tutorial path saves the single Bombay cat from mRewardData[0] directly and
			// finishes the tutorial part. It skips AddReward, the queue and End entirely.
			if (MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorial) {
				// hide reward left text
				this.mRewardCount.gameObject.SetActive(false);

				// close unbox reward ui
				Destroy(this.transform.parent.gameObject);

				string name = (string)mRewardData[0];
				// save cat data
				SaveCatData(name, 1);
				PlayerData.Current.rewardAcquired = null;

				// complete tutorial part
				MonoSingleton<SimulationInstanceBehaviour>.Instance.FinishFirstTimeTutorialPart();
				return;
			}

			// Cats, cloth and effects take inventory space. The check adds the current total to
			// mRewardNum and refuses the gift if that would exceed capacity.
			if (ISRewardRequireStore(mRewardType)) {
				if (PanelItemBehaviour.Instance.IsMaxInventory(PanelItemBehaviour.Instance.returnTotal() + mRewardNum)) {
					OnReceiveFail();
				} else {
					OnReceiveSuccess();
				}
			} else {
				AddRewardAndCheckRemainGift();
			}
		}
	}

	/// <summary>
	/// The parent is hidden rather than destroyed, so the state, the fields and the saved rolls
	/// survive. The dialog is passed enable, which re-activates the parent. Because the state is
	/// still RECEIVEGIFT, the next tap retries the same gift.
	/// </summary>
	void OnReceiveFail() {
		transform.parent.gameObject.SetActive(false);

		MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(true, true);

		AppManager.ShowDialog<DialogNoSpaceBehaviour>("prefabs/simulation/DialogNoSpace", null, enable).Show(true);
	}

	void OnReceiveSuccess() {
		AddRewardAndCheckRemainGift();

		GameModel.AddNewItemToInventory((int)InventoryItemType.ClothNeftis);

		MonoSingleton<SimulationInstanceBehaviour>.Instance.turnOnNotifyNewItem();
	}

	/// <summary>
	/// Removes the front gift and refreshes the counter. Does nothing on a null or empty list.
	/// </summary>
	public void RemoveCurrentReward() {
		if (mRewardList != null && mRewardList.Count > 0) {
			mRewardList.RemoveAt(0);
			updateRewardLeft();
		}
	}

	/// <summary>
	/// The order is: remove the gift from the queue, update the counters, clear the saved rolls,
	/// credit the reward, then open the next gift. AddReward uses only in-memory fields, so
	/// clearing PlayerPrefs before it does not lose the reward.
	/// </summary>
	void AddRewardAndCheckRemainGift() {
		// remove current gift from list;
		RemoveCurrentReward();

		PlayerData.Current.numOfUnboxedGift++;
		if (PlayerData.Current.numOfUnboxedGift <= 30) {
			// Progress is a float percentage. For example, the 12th gift gives 100 * 12 / 30 = 40,
			// and any count above 30 reports 100.
			Singleton<AchievementController>.Instance.UnlockAchievement(Achievement.UNBOXING_MASTER, 100f * (PlayerData.Current.numOfUnboxedGift / 30f), (bool result) => {
			});
		}else {
			Singleton<AchievementController>.Instance.UnlockAchievement(Achievement.UNBOXING_MASTER, 100, null);
		}

		// Sets the flag on every third gift: the 3rd, 6th, 9th and so on.
		if (PlayerData.Current.numOfUnboxedGift % 3 == 0) {
			PlayerPrefs.SetInt("PROMO_ADS", 1);
			PlayerPrefs.Save();
		}

		ResetPlayerPrefsAfterReceiveReward();
		AddReward(mRewardType, mRewardNum, mRewardData);

		checkRemainGifts();
	}

	/// <summary>
	/// Writes the sentinels (-1 or empty) that the setup methods check to decide between reusing a
	/// saved roll and rolling again.
	/// </summary>
	public void ResetPlayerPrefsAfterReceiveReward() {
		PlayerPrefs.SetInt("UnboxReward_mRewardType", -1);
		PlayerPrefs.SetString("UnboxReward_PowerUpName", string.Empty);
		PlayerPrefs.SetString("UnboxReward_CatName", string.Empty);
		PlayerPrefs.SetInt("UnboxReward_Cloth", -1);
		PlayerPrefs.SetString("UnboxReward_ToyId", string.Empty);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// resetAnimation follows setAnim so each animation restarts from its beginning. Other states
	/// only change the state value.
	/// </summary>
	void switchState(UnboxState newstate) {
		switch (newstate) {
		case UnboxState.APPEAR:
			mRewardAnim.setAnim("appear", false);
			mRewardAnim.resetAnimation();
			break;
		case UnboxState.OPENBOX:
			mRewardAnim.setAnim("idle", true);
			mRewardAnim.resetAnimation();
			break;
		case UnboxState.EXPLODEBOX:
			mRewardAnim.setAnim("explode", false);
			mRewardAnim.resetAnimation();
			break;
		}

		state = newstate;
	}

	/// <summary>
	/// Removes the previous gift's visual (the first child of each holder) before either opening
	/// the next queued gift or ending.
	/// </summary>
	public void checkRemainGifts() {
		if (mRewardHolder.childCount > 0) {
			Destroy(mRewardHolder.GetChild(0).gameObject);
		}

		if (mImageHolder.childCount > 0) {
			Destroy(mImageHolder.GetChild(0).gameObject);
		}

		if (mRewardList != null && mRewardList.Count > 0 && mRewardList[0] >= 7 && mRewardList[0] <= 9) {
			OpenBoxGift();
		} else {
			End();
		}
	}

	/// <summary>
	/// Destroy is deferred until the end of the frame, so the rest of this method still runs. After
	/// the teardown, at most one rating prompt is shown: none if the user already finished rating,
	/// otherwise the level prompt takes priority over the legendary-cat prompt.
	/// </summary>
	void End() {
		MonoSingleton<SimulationInstanceBehaviour>.Instance.IsShowingUnbox = false;
		UnboxReward.Instance = null;
		Destroy(transform.parent.gameObject);
		ResetPlayerPrefsAfterReceiveReward();

		if (!MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorial) {
			// show simulation UI
			MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
		}

		// init simulation
		MonoSingleton<SimulationInstanceBehaviour>.Instance.Init();

		// update player resource
		MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);

		if (PlayerData.Current.rewardAcquired != null) {
			PlayerData.Current.rewardAcquired.Clear ();
		}
		PlayerData.Current.rewardAcquired = null;

		PlayerData.Save();

		isCompletedUnboxReward = true;
		if (DialogRating.HaveUserFinishRatingGame()) {
			return;
		}

		// rating at level
		if (RateAtLevel > 0) {
			DialogRating.ShowRateDialogAtLevel(RateAtLevel);
			return;
		}

		if (!HaveReceiveRewardCat) {
			return;
		}

		// The legendary-cat prompt appears only if a cat came from a box 9 roll and its record key
		// has not been set to 1.
		if (HaveReceiveLegendaryCat && PlayerPrefs.GetInt("record_rate_next_legendary_cat", 0) != 1) {
			MonoSingleton<AppManager>.Instance.SafeRunAction(delegate {
				MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
				AppManager.ShowRating("record_rate_next_legendary_cat");
			}, 0);
		}
	}
	public bool IsCompleteUnboxReward()
	{
		return isCompletedUnboxReward;
	}

	/// <summary>
	/// Reward visuals stay hidden until the explode animation ends. Without boxName, the animation
	/// name is taken from rewardanimlist[giftid - 7], so gift 7 uses index 0 and gift 9 uses index
	/// 2. Old box children are destroyed before the new prefab is spawned and put into APPEAR.
	/// </summary>
	void SetUpAnim(int giftid, string boxName = "") {
		mRewardAuraBot.SetActive(false);
		mRewardAuraTop.SetActive(false);
		mRewardHolder.gameObject.SetActive(false);
		mImageHolder.gameObject.SetActive(false);

		if (boxName == string.Empty) {
			mAnimName = GameModel.Instance.rewardanimlist[giftid - 7];
		} else {
			mAnimName = boxName;
		}
		for (int i = 0; i < boxHolder.childCount; ++i) {
			Destroy(boxHolder.GetChild(i).gameObject);
		}
		GameObject animBoxObject = Instantiate(Resources.Load("prefabs/simulation/openbox/" + mAnimName)) as GameObject;
		animBoxObject.transform.SetParent(boxHolder);

		animBoxObject.transform.localPosition = Vector3.zero;
		animBoxObject.transform.localScale = Vector3.one;

		mRewardAnim = animBoxObject.GetComponent<SpineAnimationBehaviour>();
		mRewardAnim.Init();
		mRewardAnim.setEventAction("Play", delegate {
			Singleton<SoundController>.Instance.playSound(38);
		});

		switchState(UnboxState.APPEAR);
	}

	/// <summary>
	/// Maps the gift id to a rarity label for analytics: 9 is LEGENDARY, 8 is RARE, anything else
	/// is COMMON.
	/// </summary>
	void SetUnboxEvent(int giftid, string itemName) {
		string rarity = string.Empty;
		if (giftid == 9) {
			rarity = "LEGENDARY";
		}else if(giftid == 8){
			rarity = "RARE";
		}else {
			rarity = "COMMON";
		}

		Singleton<AnalyticManager>.Instance.SetUnboxEvent(rarity, itemName, PlayerData.Current.coin, PlayerData.Current.diamond);
	}

	/// <summary>
	/// The reward is chosen and spawned before the box animation, so it already sits hidden behind
	/// the box.
	/// </summary>
	void OpenBox(int giftid) {

		mRewardTaptoOpen.gameObject.SetActive(true);
		mRewardData.Clear();

		mGiftID = giftid;
		SetUpRewardGift(mRewardHolder, mGiftID);

		SetUpAnim(giftid);
	}

	void OpenBoxDailyReward(Dictionary<string, object> data) {
		mRewardTaptoOpen.gameObject.SetActive(true);
		mRewardData.Clear();

		// Appending an empty string converts the value with ToString, so a number or a string both
		// parse. Non-numeric text makes Int32.Parse throw.
		mGiftID = Int32.Parse(data["giftid"] + string.Empty);
		SetUpDailyRewardGift(mRewardHolder, data);

		SetUpAnim(mGiftID);
	}

	void OpenBoxGift() {
		OpenBox(mRewardList[0]);
	}

	/// <summary>
	/// Always awards a Bombay cat. The gift id 0 passed to SetUpAnim is not used, because the box
	/// name is given explicitly.
	/// </summary>
	void OpenBoxTutorial() {
		mRewardTaptoOpen.gameObject.SetActive(true);

		mRewardData.Clear();

		string catid = MeowSkin.Bombay.ToString();
		mRewardData.Add(catid);

		GameObject go = Instantiate(Resources.Load("prefabs/ai/meowrenderer/" + catid)) as GameObject;
		go.transform.SetParent(mRewardHolder);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;

		SpineAnimationBehaviour spine = go.GetComponent<SpineAnimationBehaviour>();
		spine.Init();
		spine.changeSortingLayer("overlay", 5);

		SetUpAnim(0, GameModel.Instance.rewardanimlist[0]);
	}

	/// <summary>
	/// A reward string not in this list leaves mRewardType unchanged. The amount is read from the
	/// "quatity" key.
	/// </summary>
	void SetUpDailyRewardGift(Transform holder, Dictionary<string, object> data) {
		string rewaredType = (string)data["reward"];
		if (rewaredType == "cloth") {
			mRewardType = (int)UnboxRewardGiftType.Cloth;
		} else if (rewaredType == "cat") {
			mRewardType = (int)UnboxRewardGiftType.GardenCat;
		} else if (rewaredType == "effect") {
			mRewardType = (int)UnboxRewardGiftType.Effect;
		} else if (rewaredType == "coin") {
			mRewardType = (int)UnboxRewardGiftType.Coin;
		} else if (rewaredType == "diamond") {
			mRewardType = (int)UnboxRewardGiftType.Diamond;
		} else if (rewaredType == "fish") {
			mRewardType = (int)UnboxRewardGiftType.Fish;
		}
			
		mRewardNum = Int32.Parse(string.Empty + data["quatity"]);
		AddObject(ref holder, mGiftID, mRewardType, ref mRewardNum);
	}

	/// <summary>
	/// A saved type other than -1 means this gift was opened before, so the type is reused and no
	/// new roll is made.
	/// </summary>
	void SetUpRewardGift(Transform holder, int giftid) {

		float[] rate = GameModel.Instance.giftRewardPercents[giftid];
		int[] num = GameModel.Instance.giftRewardNumbers[giftid];

		// player pref != -1 mean is retry

		if (PlayerPrefs.GetInt("UnboxReward_mRewardType", -1) != -1) {
			mRewardType = PlayerPrefs.GetInt("UnboxReward_mRewardType");
		} else {
			RateAtLevel = DialogRating.CheckRattingAtLevel();

			// When the Level2UserUnbox flag is set and the player is below level 3, cloth is
			// forced when Range(0, 0.99) exceeds 0.45, roughly 55% of rolls. Otherwise, any
			// non-zero RateAtLevel forces Coin, and only zero uses the weighted roll over rate.
			if (PlayerPrefs.GetInt("Level2UserUnbox", 0) == 1) {
				if (PlayerData.Current.Level < 3
					&& UnityEngine.Random.Range(0.0f, 0.99f) > 0.45f) {
					mRewardType = (int)UnboxRewardGiftType.Cloth;
				} else {
					// rating at level
					if (RateAtLevel != 0) {
						mRewardType = (int)UnboxRewardGiftType.Coin;
					} else {
						mRewardType = GameUtils.randomRangePercent(rate);
					}
				}
			} else {
				// rating at level
				if (RateAtLevel != 0) {
					mRewardType = (int)UnboxRewardGiftType.Coin;
				} else {
					mRewardType = GameUtils.randomRangePercent(rate);
				}
			}

			// The type is saved right after rolling so an interrupted opening repeats the same
			// reward.
			PlayerPrefs.SetInt("UnboxReward_mRewardType", mRewardType);
		}

		// This is the default amount from the per-gift table. AddObject replaces it for Coin and
		// Fish with the level-based values.
		mRewardNum = num[mRewardType];

		AddObject(ref holder, giftid, mRewardType, ref mRewardNum);
	}

	/// <summary>
	/// Builds the reward visual for each type and may rewrite rewardnum through ref. Coin and Fish
	/// take level-based amounts, while Diamond keeps the table value. Cat and cloth get no amount
	/// label. Cloth is parented to the UI image holder at unit scale, and everything else goes
	/// under holder. The final Save flushes any roll keys the add helpers set.
	/// </summary>
	void AddObject(ref Transform holder, int giftid, int rewardtype, ref int rewardnum) {
		rewardObj = null;
		bool isAddTextMesh = true;
		bool isPowerUpReward = false;
		bool isClothReward = false;

		if (rewardtype == (int)UnboxRewardGiftType.PowerUp) {
			addPowerUp(ref rewardObj, rewardnum);
			isPowerUpReward = true;
		} else if (rewardtype == (int)UnboxRewardGiftType.Coin) {
			string name = GetCoinName(giftid);
			rewardnum = GetCoinReward(giftid);
			rewardObj = Instantiate(Resources.Load("prefabs/puzzle/reward/coin/" + name)) as GameObject;
		} else if (rewardtype == (int)UnboxRewardGiftType.Diamond) {
			string name = GetDiamondName(giftid);
			rewardObj = Instantiate(Resources.Load("prefabs/puzzle/reward/diamond/" + name)) as GameObject;
		} else if (rewardtype == (int)UnboxRewardGiftType.Fish) {
			string name = GetFishName(giftid);
			rewardnum = GetFishReward(giftid);
			rewardObj = Instantiate(Resources.Load("prefabs/puzzle/reward/fish/" + name)) as GameObject;
		} else if (rewardtype == (int)UnboxRewardGiftType.GardenCat) {
			addRewardGardenCat(ref rewardObj, giftid, rewardnum);
			isAddTextMesh = false;
			HaveReceiveRewardCat = true;
		} else if (rewardtype == (int)UnboxRewardGiftType.Cloth) {
			addCloth(ref rewardObj, giftid, rewardnum);
			isAddTextMesh = false;
			isClothReward = true;
		} else if (rewardtype == (int)UnboxRewardGiftType.Effect) {
			addEffect(ref rewardObj, rewardnum);
		}

		if (rewardObj != null) {
			if (rewardObj.transform.childCount > 0 && isAddTextMesh) {
				Transform optilayout = rewardObj.transform.GetChild(0);
				// The power-up amount goes on a Text component on a grandchild. Other types use a
				// TextMesh on the first child.
				if (isPowerUpReward) {
					if (optilayout.childCount > 0) {
						Text txt = optilayout.GetChild(0).GetComponent<Text>();
						if (txt != null) {
							txt.text = rewardnum.ToString();
						}
					}
				} else {
					TextMesh txt = optilayout.GetComponent<TextMesh>();
					if (txt != null) {
						txt.text = rewardnum.ToString();
					}
				}
			}

			if (isClothReward) {
				rewardObj.transform.SetParent(mImageHolder);
				rewardObj.transform.localPosition = Vector3.zero;
				rewardObj.transform.localScale = Vector2.one;
			} else {
				rewardObj.transform.SetParent(holder);
				rewardObj.transform.localPosition = Vector3.zero;
			}
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Every gift posts the generic unbox event plus one rarity event chosen by mGiftID, then
	/// credits PlayerData according to type. The method always ends by refreshing the panel count
	/// and saving.
	/// </summary>
	void AddReward(int rewardtype, int rewardnum, ArrayList data) {
		EventDispatcher.Instance.PostEvent(EventID.OnUnbox, MissionValue.UnboxType.Time);

		switch (mGiftID) {
		case 9:
			EventDispatcher.Instance.PostEvent(EventID.OnUnbox, MissionValue.UnboxType.LegenDary);
			break;
		case 8:
			EventDispatcher.Instance.PostEvent(EventID.OnUnbox, MissionValue.UnboxType.RareBox);
			break;
		case 7:
			EventDispatcher.Instance.PostEvent(EventID.OnUnbox, MissionValue.UnboxType.CommonBox);
			break;
		}

		if (rewardtype == (int)UnboxRewardGiftType.PowerUp) {
			string name = (string)data[0];
			// Any power-up name other than Break or Clear is counted as Destroy.
			if (name == GameModel.Instance.powerupName[(int)PowerUpType.Break]) {
				PlayerData.Current.powerupbreak = PlayerData.Current.powerupbreak + rewardnum;
			} else if (name == GameModel.Instance.powerupName[(int)PowerUpType.Clear]) {
				PlayerData.Current.powerupclear = PlayerData.Current.powerupclear + rewardnum;
			} else {
				PlayerData.Current.powerupdestroy = PlayerData.Current.powerupdestroy + rewardnum;
			}

			SetUnboxEvent(mGiftID, "200");

		} else if (rewardtype == (int)UnboxRewardGiftType.Coin) {
			PlayerData.Current.coin = PlayerData.Current.coin + rewardnum;
			EventDispatcher.Instance.PostEvent(EventID.OnEarnCoins, rewardnum);
			SetUnboxEvent(mGiftID, "199");
		} else if (rewardtype == (int)UnboxRewardGiftType.Diamond) {
			PlayerData.Current.diamond = PlayerData.Current.diamond + rewardnum;
			SetUnboxEvent(mGiftID, "199");
		} else if (rewardtype == (int)UnboxRewardGiftType.Fish) {
			PlayerData.Current.fish = PlayerData.Current.fish + rewardnum;
			MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.UpdateFoodNumber(PlayerData.Current.fish);
			SetUnboxEvent(mGiftID, "197");
		} else if (rewardtype == (int)UnboxRewardGiftType.GardenCat) {

			string catId = (string)data[0];

			SaveCatData(catId, rewardnum);

			SetUnboxEvent(mGiftID, "201");

		} else if (rewardtype == (int)UnboxRewardGiftType.Cloth) {

			ShopItemProperty item = (ShopItemProperty)data[0];

			SaveClothData(item, rewardnum);

			string clothid = "Shop" + item.Type.ToString() + "." + item.Id;

			SetUnboxEvent(mGiftID, clothid);
			switch (item.Type) {
			case ShopItemType.Wings:
				EventDispatcher.Instance.PostEvent(EventID.OnUnbox, MissionValue.UnboxType.Wing);
				break;
			case ShopItemType.Head:
				EventDispatcher.Instance.PostEvent(EventID.OnUnbox, MissionValue.UnboxType.Hat);
				break;
			case ShopItemType.Neck:
				EventDispatcher.Instance.PostEvent(EventID.OnUnbox, MissionValue.UnboxType.Neck);
				break;
			case ShopItemType.Face:
				EventDispatcher.Instance.PostEvent(EventID.OnUnbox, MissionValue.UnboxType.Face);
				break;
			}
		} else if (rewardtype == (int)UnboxRewardGiftType.Effect) {

			string toyid = (string)data[0];

			SaveToyData(toyid, rewardnum);

			string effectid = "ShopFeatured." + toyid;
			// IndexOf returns -1 when the id is missing, so toypos becomes 0 and no event is sent.
			// A match at index 0 gives 1.
			int toypos = GameModel.Instance.analyticClothesID.IndexOf(effectid) + 1;
			if (toypos >= 1) {
				SetUnboxEvent(mGiftID, effectid.ToString());
			}
		}
		PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
		PlayerData.Save();
	}




	//============================================ add reward gift cat ===================================//
	void addRewardGardenCat(ref GameObject rewardObj, int giftid, int numofreward) {
		string catid;
		if (PlayerPrefs.GetString("UnboxReward_CatName", string.Empty) != string.Empty) {
			catid = PlayerPrefs.GetString("UnboxReward_CatName");
		} else {
			catid = retrieveCatID(giftid);
		}
		mRewardData.Add(catid);

		rewardObj = Instantiate(Resources.Load("prefabs/ai/meowrenderer/" + catid)) as GameObject;
		SpineAnimationBehaviour spine = rewardObj.GetComponent<SpineAnimationBehaviour>();
		spine.Init();
		spine.changeSortingLayer("overlay", 5);
		rewardObj.transform.localScale = Vector3.one;
		rewardObj.transform.localPosition = Vector3.zero;

		PlayerPrefs.SetString("UnboxReward_CatName", catid);
	}

	/// <summary>
	/// Daily rewards use the dictionary's name. Otherwise a tier is rolled, then a cat is picked
	/// uniformly within it. Box 9 marks a legendary cat even when the rolled tier is normal or
	/// rare.
	/// </summary>
	string retrieveCatID(int giftid) {
		string catid = "";
		if (!IsDailyRewardGift) {
			if (giftid == 9) {
				HaveReceiveLegendaryCat = true;
			}
			string[] arrCat = getCatArray(giftid);
			catid = arrCat[UnityEngine.Random.Range(0, arrCat.Length)];
		} else {
			catid = (string)DailyRewardData["name"];
		}

		return catid;
	}

	/// <summary>
	/// Picks the catGiftRate row by gift: 9 uses row 2, 8 uses row 1, and any other id uses row 0.
	/// </summary>
	string[] getCatArray(int giftid) {
		if (giftid == 9) {
			return randomCatArray(GameModel.Instance.catGiftRate[2]);
		} else if (giftid == 8) {
			return randomCatArray(GameModel.Instance.catGiftRate[1]);
		} else {
			return randomCatArray(GameModel.Instance.catGiftRate[0]);
		}
	}

	/// <summary>
	/// The integer Range excludes its maximum, giving 0 to 9999, and each percent is scaled by 100.
	/// For example, with [70, 25, ...] values below 7000 pick normal, below 9500 pick rare, and the
	/// rest pick legendary. A third entry is never read.
	/// </summary>
	string[] randomCatArray(List<int> rate) {
		int intrate = UnityEngine.Random.Range(0, 10000);
		if (intrate < rate[0] * 100) {
			return GameModel.Instance.normalCats;
		} else if (intrate < (rate[0] + rate[1]) * 100) {
			return GameModel.Instance.rareCats;
		} else {
			return GameModel.Instance.legendaryCats;
		}
	}
	//========================================================================================================//


	//============================================ add reward gift power up ==================================//

	void addPowerUp(ref GameObject rewardObj, int numofreward) {
		string powerupid;
		if (PlayerPrefs.GetString("UnboxReward_PowerUpName", string.Empty) != string.Empty) {
			powerupid = PlayerPrefs.GetString("UnboxReward_PowerUpName");
		} else {
			powerupid = retrievePowerUpID();
		}

		mRewardData.Add(powerupid);

		rewardObj = Instantiate(Resources.Load("prefabs/puzzle/reward/powerup/" + powerupid)) as GameObject;
		// set power up number
		Text powerupValue = rewardObj.transform.GetChild(0).GetChild(0).GetComponent<Text>();

		string txt = numofreward + " ";
		string plurals = numofreward > 1 ? "s" : string.Empty;
		if (powerupid == GameModel.Instance.powerupName[(int)PowerUpType.Break]) {
			txt += Singleton<GameText>.Instance.TEXT_UNBOXREWARD_POWERUP_BREAK_NAME;
		} else if (powerupid == GameModel.Instance.powerupName[(int)PowerUpType.Clear]) {
			txt += Singleton<GameText>.Instance.TEXT_UNBOXREWARD_POWERUP_CLEAR_NAME;
		} else {
			txt += Singleton<GameText>.Instance.TEXT_UNBOXREWARD_POWERUP_DESTROY_NAME;
		}
		powerupValue.text = txt + plurals;

		PlayerPrefs.SetString("UnboxReward_PowerUpName", powerupid);
	}

	/// <summary>
	/// Daily rewards use the dictionary's name. Otherwise the power-up is picked uniformly from
	/// powerupName.
	/// </summary>
	string retrievePowerUpID() {
		string powerupid;
		if (IsDailyRewardGift) {
			powerupid = (string)DailyRewardData["name"];
		} else {
			int intpowerupid = UnityEngine.Random.Range(0, GameModel.Instance.powerupName.Length);
			powerupid = GameModel.Instance.powerupName[intpowerupid];
		}

		return powerupid;
	}
	//========================================================================================================//


	//============================================ add reward gift cloth ====================================//
	void addCloth(ref GameObject rewardObj, int giftid, int numofreward) {
		ShopItemProperty item = retrieveClothProperty(giftid);

		mRewardData.Add(item);

		string itemtype = item.Type.ToString();

		rewardObj = Singleton<LoadSprite>.Instance.LoadItem(item.Id, itemtype);
	}

	ShopItemProperty retrieveClothProperty(int giftid) {
		ShopItemProperty item;

		// The daily path looks the item up by name and branch and saves nothing. The box path
		// saves the index into the tier list, not the item id.
		if (IsDailyRewardGift) {
			string type = (string)DailyRewardData["branch"];

			string name = (string)DailyRewardData["name"];

			item = GameModel.Instance.getShopItemWithId(name, type);
		} else {
			ShopItemProperty[] giftlist = getListClothProperty(giftid);

			if (PlayerPrefs.GetInt("UnboxReward_Cloth", -1) != -1) {
				item = giftlist[PlayerPrefs.GetInt("UnboxReward_Cloth")];
			} else {
				int seed = UnityEngine.Random.Range(0, giftlist.Length);
				item = giftlist[seed];
				PlayerPrefs.SetInt("UnboxReward_Cloth", seed);
			}
		}

		return item;
	}

	/// <summary>
	/// Gift 9 draws from legendary cloths, gift 8 from rare, and any other id from normal.
	/// </summary>
	ShopItemProperty[] getListClothProperty(int giftid) {
		if (giftid == 9) {
			return GameModel.Instance.LengenDaryCloth();
		} else if (giftid == 8) {
			return GameModel.Instance.RareCloths();
		} else {
			return GameModel.Instance.NormalCloths();
		}
	}

	//========================================================================================================//


	//============================================ add effect ====================================//
	void addEffect(ref GameObject rewardObj, int numofreward) {
		string effectid;
		if (PlayerPrefs.GetString("UnboxReward_ToyId", string.Empty) != string.Empty) {
			effectid = PlayerPrefs.GetString("UnboxReward_ToyId");
		} else {
			effectid = retrieveToyID();
			PlayerPrefs.SetString("UnboxReward_ToyId", effectid);
		}

		mRewardData.Add(effectid);

		rewardObj = Instantiate(Resources.Load("prefabs/puzzle/reward/effect/" + effectid)) as GameObject;
	}
	//========================================================================================================//



	string GetCoinName(int giftid) {
		if (giftid == 9) {
			return "coin_legendary";
		} else if (giftid == 8) {
			return "coin_rare";
		} else {
			return "coin_common";
		}
	}

	string GetDiamondName(int giftid) {
		if (giftid == 9) {
			return "diamond_legendary";
		} else if (giftid == 8) {
			return "diamond_rare";
		} else {
			return "diamond_common";
		}
	}

	string GetFishName(int giftid) {
		if (giftid == 9) {
			return "fish_legendary";
		} else if (giftid == 8) {
			return "fish_rare";
		} else {
			return "fish_common";
		}
	}

	/// <summary>
	/// The row is the player's level minus one, so level 1 reads row 0. Columns 3, 2 and 1 serve
	/// gifts 9, 8 and the rest; column 0 is never read here. GetFishReward follows the same layout.
	/// </summary>
	int GetCoinReward(int giftid) {
		int[] priceConfig = GameModel.Instance.coinRewardConfig[PlayerData.Current.Level - 1];
		if (giftid == 9) {
			return priceConfig[3];
		} else if (giftid == 8) {
			return priceConfig[2];
		} else {
			return priceConfig[1];
		}
	}

	int GetFishReward(int giftid) {
		int[] fishConfig = GameModel.Instance.fishRewardConfig[PlayerData.Current.Level - 1];
		if (giftid == 9) {
			return fishConfig[3];
		} else if (giftid == 8) {
			return fishConfig[2];
		} else {
			return fishConfig[1];
		}
	}

	/// <summary>
	/// A copy of Toys is made so the removals do not change GameModel's list. The listed names can
	/// never be rolled from a box, and List.Remove ignores names that are absent.
	/// </summary>
	string retrieveToyID() {
		if (IsDailyRewardGift) {
			return (string)DailyRewardData["name"];
		} else {
			List<string> availableToys = new List<string>(GameModel.Instance.Toys);
			availableToys.Remove("Choux");
			availableToys.Remove("BerryPudding");
			availableToys.Remove("HonneySandWich");
			availableToys.Remove("ChocolatePudding");
			availableToys.Remove("CakeRoll");
			availableToys.Remove("FruitPudding");
			return availableToys[UnityEngine.Random.Range(0, availableToys.Count)];
		}
	}

	/// <summary>
	/// Pads to two digits: 5 becomes "05", and 12 stays "12".
	/// </summary>
	void updateTextMesh(TextMesh text, int val) {
		string txt = val > 9 ? "" : "0";
		txt += val;
		text.text = txt;
	}
	/// <summary>
	/// Static so the tutorial path can call it too. It creates one MeowProperties and one collect
	/// event per unit, then refreshes the panel and cat book once. A rewardnum of 0 adds nothing
	/// but still refreshes.
	/// </summary>
	public static void SaveCatData(string catid, int rewardnum) {
		for (var i = 0; i < rewardnum; i++){
			MeowProperties cat = new MeowProperties(catid);	
			// save cat data
			PanelItemBehaviour.Instance.returnCatToPanel(cat, true, true);	

			Singleton<AchievementController>.Instance.SetCollectMeowEvent();
		}

		// update gui
		PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();

		// update cat book
		MonoSingleton<SimulationInstanceBehaviour>.Instance.ReloadCatbook();
	}

	/// <summary>
	/// Pot items get a random flower name after "#". It is picked once, so every copy and the
	/// notice share the same id.
	/// </summary>
	void SaveClothData(ShopItemProperty item, int rewardnum) {
		string itemid = item.Id;
		if (item.Id.Contains("Pots")) {
			itemid = itemid + "#" + GameUtils.RandomInArray<string>(GameModel.Instance.flowerNames);
		}

		for (var i = 0; i < rewardnum; i++){
			// save cloth data	
			PanelItemBehaviour.Instance.returnClothToPanel(item.Type.ToString(), itemid, true);		
		}

		GameModel.addListClothNotice(item.Type.ToString(), itemid);
		PanelItemBehaviour.Instance.updateNotice();
	}

	void SaveToyData(string toyid, int rewardnum) {
		PanelItemBehaviour.Instance.returnEffectToPanel(toyid, rewardnum);
		GameModel.addListEffectNotice(toyid);
		PanelItemBehaviour.Instance.updateNotice();
	}

	
	/// <summary>
	/// Passed to the no-space dialog to bring the hidden unbox UI back.
	/// </summary>
	public void enable() {
		this.transform.parent.gameObject.SetActive(true);
	}

	/// <summary>
	/// True for reward types that occupy inventory slots and therefore go through the capacity
	/// check.
	/// </summary>
	bool ISRewardRequireStore(int type) {
		return type == (int)UnboxRewardGiftType.GardenCat
			|| type == (int)UnboxRewardGiftType.Cloth
			|| type == (int)UnboxRewardGiftType.Effect;
	}

	/// <summary>
	/// Re-binds the box's Play event to the same sound handler SetUpAnim installs. It requires
	/// mRewardAnim to be set.
	/// </summary>
	public void ShowRewardAds() {
		mRewardAnim.setEventAction("Play", delegate {
			Singleton<SoundController>.Instance.playSound(38);
		});
	}
}
#endregion
