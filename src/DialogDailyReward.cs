/*
 * Shows a week of daily rewards as seven slots, in one of two modes. Show(object) is the waiting
 * mode: it reads week and day from PlayerData and runs a countdown until the next claim is
 * allowed. Show(week, day, data, tutorial) is the claim mode. Both modes go through LoadReward.
 * LoadReward greys the slots before today and fills the rest, recording today's reward in
 * mRewardList and its highlight in aura. Claiming greys today's slot and calls EndDailyReward one
 * second later; EndDailyReward grants the reward through SaveReward after the hide animation. The
 * canClaim flag decides whether the claim, back and close paths grant anything or just close.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class DialogDailyReward : Dialog
{

	[Header ("Days")]
	public Text Day1;
	public Text Day2;
	public Text Day3;
	public Text Day4;
	public Text Day5;
	public Text Day6;
	public Text Day7;

	[Header ("Setting")]
	public Transform Slots;
	public Transform btnClaim;
	public Sprite BigRibbonGreen;
	public Sprite BigRibbonGray;
	public Sprite BigRibbonRed;
	public Sprite SmallRibbonGreen;
	public Sprite SmallRibbonGray;
	public Sprite SmallRibbonRed;
	public Text txtHour, txtMin, txtSec;
	public GameObject nextTime;
	public Text txtButton;
	public const int MAX_DAY_PER_WEEK = 7;
	public const int MAX_WEEK = 12;

	private Action mUpdateAction;

	private const string TAG = "[DialogDailyReward] ";

	public const string DAILY_REWARD_TYPE_CAT = "cat";
	public const string DAILY_REWARD_TYPE_CLOTH = "cloth";
	public const string DAILY_REWARD_TYPE_EFFECT = "effect";
	public const string DAILY_REWARD_TYPE_GIFT = "gift";
	public const string DAILY_REWARD_TYPE_COIN = "coin";
	public const string DAILY_REWARD_TYPE_DIAMOND = "diamond";
	public const string DAILY_REWARD_TYPE_FISH = "fish";

	/// <summary>
	/// Zero-based week. IntDay multiplies it by 7 to number the day labels, and
	/// LoadSpriteAndQuatity uses it as the child index of each slot's item picture.
	/// </summary>
	private int mCurrentWeekReward;
	/// <summary>
	/// Zero-based slot index of today's reward. Slots below it count as already claimed.
	/// </summary>
	private int mCurrentDayReward;
	/// <summary>
	/// Today's reward dictionary, set by EnableReward for the slot whose index equals day.
	/// SaveReward and EndDailyReward read it when the claim completes.
	/// </summary>
	private Dictionary<string, object> mRewardList;
	private bool isTutorial;
	private bool isRewardGift;
	private Coroutine UpdateTimeCorotine;
	/// <summary>
	/// Highlight object (child 1) of today's slot. Each Show hides and drops it so a highlight from
	/// an earlier load does not stay lit.
	/// </summary>
	private GameObject aura;

	/// <summary>
	/// True in claim mode or once the countdown reaches zero. While false, the claim, back and
	/// close paths only close the dialog.
	/// </summary>
	private bool canClaim = true;

	
	protected override void Awake ()
	{
		base.Awake ();
		
		txtButton.text = Singleton<GameText>.Instance.TEXT_PREFAB_DAILY_REWARD_CLAIM;
	}

	protected override void OnEnable ()
	{
		// Before this dialog enables, any other registered active dialog is closed through its own
		// back-key handler.
		if (AppManager.mCurrentActiveDialog != null && AppManager.mCurrentActiveDialog != this) {
			AppManager.mCurrentActiveDialog.OnTouchBackKey ();
		}

		base.OnEnable ();
	}

	public override void disable ()
	{
		base.disable ();
		// The global slot is cleared only if it still points here, so a dialog opened since then
		// keeps its registration.
		if (AppManager.mCurrentActiveDialog == this) {
			AppManager.mCurrentActiveDialog = null;
		}
	}

	protected void IntDay ()
	{
		// Labels are 1-based and continue across weeks: for week 2, sum is 14 and the labels read
		// days 15 to 21.
		int sum = mCurrentWeekReward * 7;

		Day1.text = String.Format (Singleton<GameText>.Instance.TEXT_DAY_DAILYREWARD, 1 + sum);
		Day2.text = String.Format (Singleton<GameText>.Instance.TEXT_DAY_DAILYREWARD, 2 + sum);
		Day3.text = String.Format (Singleton<GameText>.Instance.TEXT_DAY_DAILYREWARD, 3 + sum);
		Day4.text = String.Format (Singleton<GameText>.Instance.TEXT_DAY_DAILYREWARD, 4 + sum);
		Day5.text = String.Format (Singleton<GameText>.Instance.TEXT_DAY_DAILYREWARD, 5 + sum);
		Day6.text = String.Format (Singleton<GameText>.Instance.TEXT_DAY_DAILYREWARD, 6 + sum);
		Day7.text = String.Format (Singleton<GameText>.Instance.TEXT_DAY_DAILYREWARD, 7 + sum);
	}
	protected override void Init ()
	{
		// Relies on the prefab layout: child 0, then its child 1, then that child's child 0 holds
		// the title Text.
		Text txtTitle = transform.GetChild (0).GetChild (1).GetChild (0).GetComponent<Text> ();
		txtTitle.font = Singleton<FontManager>.Instance.GetFont (FontType.ChaleOne);
		txtTitle.text = Singleton<GameText>.Instance.TEXT_PREFAB_DAILY_REWARD_TITLE;

		for (int i = 0; i < Slots.childCount; i++) {
			Transform slot = Slots.GetChild (i);
			// In each slot, child 3 holds the ribbon, whose child 1 carries the label Text; child
			// 3 is also snapped back to anchored position zero.
			Text txtTimeLeft = slot.GetChild (3).GetChild (1).GetChild (0).GetComponent<Text> ();
			txtTimeLeft.font = Singleton<FontManager>.Instance.GetFont (FontType.ChaleOne);
			slot.GetChild (3).GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
		}

		Text txtNextTime = nextTime.transform.GetChild (0).GetComponent<Text> ();
		txtNextTime.font = Singleton<FontManager>.Instance.GetFont (FontType.ChaleOne);
		txtNextTime.text = Singleton<GameText>.Instance.TEXT_DAILY_REWARD_TIME_COUNTDOWN;

		txtButton.font = Singleton<FontManager>.Instance.GetFont (FontType.ChaleOne);
	}

	/// <summary>
	/// Waiting mode. Past slots are greyed and the rest are loaded with the aura hidden (enableAura
	/// false). The button reads "close" until updateTime finishes the countdown.
	/// </summary>
	public void Show (object data)
	{
		Init ();
		enableUIButton (btnClaim);
		int week = PlayerData.Current.DailyRewardWeek;
		int day = PlayerData.Current.DailyRewardDay;

		if (aura != null) {
			aura.SetActive (false);
			aura = null;
		}

		canClaim = false;
		isRewardGift = false;
		nextTime.SetActive (true);
		txtButton.text = Singleton<GameText>.Instance.TEXT_DAILY_REWARD_CLOSE;
		mCurrentWeekReward = week;
		mCurrentDayReward = day;
		LoadReward (week, day, data, false);

		// The old countdown is stopped first so that two coroutines never write the same time
		// labels.
		if (UpdateTimeCorotine != null) {
			StopCoroutine (UpdateTimeCorotine);
		}
		UpdateTimeCorotine = StartCoroutine (updateTime ());
		IntDay ();
	}

	IEnumerator updateTime ()
	{
		// Seconds left is the stored next-claim time minus the local time now, both in seconds;
		// for example 1000 − 880 gives 120.
		int timeSpend = PlayerData.Current.DailyRewardTime - GameUtils.getCurrentTimeSecondLocalTime ();
		updateRefreshText (timeSpend, string.Empty, string.Empty, string.Empty);
		// If no time is left at the start, the loop is skipped and claiming unlocks at once.
		// Otherwise the time is re-read every half second.
		while (timeSpend > 0) {
			timeSpend = PlayerData.Current.DailyRewardTime - GameUtils.getCurrentTimeSecondLocalTime ();
			updateRefreshText (timeSpend, string.Empty, string.Empty, string.Empty);
			yield return new WaitForSeconds (0.5f);
		}
		nextTime.SetActive (false);
		txtButton.text = Singleton<GameText>.Instance.TEXT_PREFAB_DAILY_REWARD_CLAIM;
		canClaim = true;
		// The aura was loaded hidden in waiting mode, so it is switched on here once claiming
		// becomes possible.
		if (aura != null) {
			aura.SetActive (true);
		}
	}

	/// <summary>
	/// The three strings are only starting values; formatTimeHHMM fills them by ref before they
	/// reach the labels.
	/// </summary>
	private void updateRefreshText (int timeSpend, string hour, string min, string sec)
	{
		GameUtils.formatTimeHHMM (timeSpend, ref hour, ref min, ref sec);
		txtHour.text = hour;
		txtMin.text = min;
		txtSec.text = sec;
	}

	/// <summary>
	/// Expects data to be a dictionary whose "rewards" entry is a list of reward dictionaries. With
	/// day = 3, slots 0–2 are greyed as claimed, slot 3 becomes today and slots 4 onward show as
	/// upcoming. Entries beyond the slot count are ignored by the guards in EnableReward and
	/// DisableReward.
	/// </summary>
	private void LoadReward (int week, int day, object data, bool enableAura = true)
	{
		var param = data as Dictionary<string, object>;
		var rewards = param ["rewards"] as List<object>;

		for (int i = 0; i < rewards.Count; i++) {
			if (i < day) {
				DisableReward (rewards [i], i, true, day);
			} else {
				EnableReward (rewards [i], i, day, enableAura);
			}
		}
	}

	/// <summary>
	/// Claim mode. The countdown is stopped and hidden, the button reads "claim", and LoadReward
	/// shows the aura on today's slot by default.
	/// </summary>
	public void Show (int week, int day, object data, bool tutorial = false)
	{
		if (aura != null) {
			aura.SetActive (false);
			aura = null;
		}

		enableUIButton (btnClaim);
		canClaim = true;
		isRewardGift = false;
		nextTime.SetActive (false);
		txtButton.text = Singleton<GameText>.Instance.TEXT_PREFAB_DAILY_REWARD_CLAIM;

		if (UpdateTimeCorotine != null) {
			StopCoroutine (UpdateTimeCorotine);
		}

		mCurrentWeekReward = week;
		mCurrentDayReward = day;
		isTutorial = tutorial;
		LoadReward (week, day, data);
		IntDay ();
	}

	private void EnableReward (object rewardobj, int index, int day, bool showAura = true)
	{
		if (index >= Slots.childCount) {
			return;
		}
		var reward = rewardobj as Dictionary<string, object>;
		var child = Slots.GetChild (index);
		// Child 3's child 0 is shown only on claimed slots, and child 4 is the quantity panel
		// shown on unclaimed ones.
		child.GetChild (3).GetChild (0).gameObject.SetActive (false);
		child.GetChild (4).gameObject.SetActive (true);
		LoadSpriteAndQuatity (reward, child, index == day);
		if (index == day) {
			mRewardList = reward;
			aura = child.GetChild (1).gameObject;
			aura.SetActive (showAura);
		}
		LoadRibbon (child.GetChild (3).GetChild (1), false, day, index);
	}

	private void DisableReward (object rewardobj, int index, bool loadsprite, int day)
	{
		if (index >= Slots.childCount) {
			return;
		}
		var reward = rewardobj as Dictionary<string, object>;
		var child = Slots.GetChild (index);
		child.GetChild (3).GetChild (0).gameObject.SetActive (true);
		child.GetChild (4).gameObject.SetActive (false);
		// When loadsprite is false, only the panels are swapped and the ribbon is left unchanged.
		// OnTouchClaimButton sets the ribbon itself.
		if (loadsprite) {
			LoadSpriteAndQuatity (reward, child, false); 
		} else {
			return;
		}
		LoadRibbon (child.GetChild (3).GetChild (1), true, day, index);
	}

	/// <summary>
	/// Ribbon size is chosen from day, not from the slot's own index: every slot gets the big
	/// sprite when day is 6. Disabled slots get gray. Otherwise a slot ends red, and only the slot
	/// whose index equals day turns green.
	/// </summary>
	private void LoadRibbon (Transform Ribbon, bool isDisable, int day, int index)
	{
		var image = Ribbon.GetComponent<Image> ();
		if (isDisable) {
			if (day == 6) {
				image.sprite = BigRibbonGray;
			} else {
				image.sprite = SmallRibbonGray;
			}
			return;
		}
		if (day == 6) {
			image.sprite = BigRibbonRed;
		}
		image.sprite = SmallRibbonRed;
		if (day == index) {
			if (day == 6) {
				image.sprite = BigRibbonGreen;
			} else {
				image.sprite = SmallRibbonGreen;
			}
		}
	}

	/// <summary>
	/// All item pictures are hidden and only the child at the current week index is shown, so the
	/// picture depends on the week rather than the reward type. The container needs at least as
	/// many children as weeks. Gifts always display a quantity of 1.
	/// </summary>
	private void LoadSpriteAndQuatity (Dictionary<string, object> reward, Transform slot, bool isReward)
	{
		Transform itemSprite = slot.GetChild (2);
		Text txtQuatity = slot.GetChild (4).GetChild (0).GetComponent<Text> ();

		string type = (string)reward ["type"];
		for (int i = 0; i < itemSprite.childCount; i++) {
			itemSprite.GetChild (i).gameObject.SetActive (false);
		}
		itemSprite.GetChild (mCurrentWeekReward).gameObject.SetActive (true);

		if (type == DAILY_REWARD_TYPE_GIFT) {
			txtQuatity.text = "1";
		} else {
			txtQuatity.text = "" + reward ["quatity"];
		}
	}

	/// <summary>
	/// Grants the reward according to its "type" string. Quantities are parsed from the text form
	/// of "quatity", so both numbers and numeric strings work. A cat is not unlocked here during
	/// the first-time tutorial; EndDailyReward places it in the garden instead. A gift only sets
	/// isRewardGift for EndDailyReward. The player data is saved at the end.
	/// </summary>
	private void SaveReward (Dictionary<string, object> reward)
	{
		string type = (string)reward ["type"];             
		if (type == DAILY_REWARD_TYPE_CAT) {
			if (MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorialPhaseOne ()) {
			} else {
				// -- Unlock cat skin
				PanelItemBehaviour.Instance.returnCatToPanel ((string)reward ["name"], true, true);
				PanelItemBehaviour.Instance.updateNotice ();
				Singleton<AchievementController>.Instance.SetCollectMeowEvent ();

				// -- Unlock cat pose
				MonoSingleton<SimulationInstanceBehaviour>.Instance.ReloadCatbook ();
			}
		} else if (type == DAILY_REWARD_TYPE_CLOTH) {
			PanelItemBehaviour.Instance.returnClothToPanel ((string)reward ["branch"], (string)reward ["name"], true);
		} else if (type == DAILY_REWARD_TYPE_EFFECT) {
			PanelItemBehaviour.Instance.returnEffectToPanel ((string)reward ["name"] + "", int.Parse ("" + reward ["quatity"] + ""));
		} else if (type == DAILY_REWARD_TYPE_GIFT) {
			isRewardGift = true;
		} else if (type == DAILY_REWARD_TYPE_COIN) {
			PlayerData.Current.coin += int.Parse ("" + reward ["quatity"] + "");
			EventDispatcher.Instance.PostEvent (EventID.OnEarnCoins, int.Parse ("" + reward ["quatity"] + ""));
            MonoSingleton<SimulationInstanceBehaviour>.Instance.updateCoin(true);
			// The coin fly effect starts at the dialog's position with the height flattened to 0.
			Vector3 startPoint = transform.position;
			startPoint.y = 0;
			MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowCoinFlyEffect(startPoint, 5, 1, "top", 10);

		} else if (type == DAILY_REWARD_TYPE_DIAMOND) {
			PlayerData.Current.diamond += int.Parse ("" + reward ["quatity"] + "");
			MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond(true);
			Vector3 startPoint = transform.position;
			startPoint.y = 0;
			MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDiamondFlyEffect(startPoint, 5, 1, "top", 10);

		} else if (type == DAILY_REWARD_TYPE_FISH) {
			PlayerData.Current.fish += int.Parse ("" + reward ["quatity"] + "");
			MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.UpdateFoodNumber (PlayerData.Current.fish);
		}
		updateNewItemInventoryQuantity(type);
		PlayerData.Save ();

	}

	/// <summary>
	/// Only item rewards (cat, cloth, effect) add one to the new-item count and turn on the
	/// new-item notice.
	/// </summary>
	private void updateNewItemInventoryQuantity(string type)
	{
		if (type == DAILY_REWARD_TYPE_CAT || type == DAILY_REWARD_TYPE_CLOTH || type == DAILY_REWARD_TYPE_EFFECT)
		{
			GameModel.AddNewItemToInventory(1);
			MonoSingleton<SimulationInstanceBehaviour>.Instance.turnOnNotifyNewItem();
		}
	}

	public void OnTouchClaimButton ()
	{
		// In claim mode, the interactable check blocks repeat taps during the one-second wait
		// before EndDailyReward runs.
		if (canClaim) {
			if (!btnClaim.GetComponent<Button> ().interactable) {
				return;
			}
			disableUIButton (btnClaim);
			// With loadsprite false, DisableReward only swaps panels. The quantity, aura and gray
			// ribbon for this slot are handled just below.
			DisableReward (mRewardList, mCurrentDayReward, false, mCurrentDayReward);
			AppManager.SafeCall (mUpdateAction);
			Transform currentSlot = Slots.GetChild (mCurrentDayReward);
			currentSlot.GetChild (4).gameObject.SetActive (false);
			currentSlot.GetChild (1).gameObject.SetActive (false);
			LoadRibbon (currentSlot.GetChild (3).GetChild (1), true, mCurrentDayReward, mCurrentDayReward);
			// Invoke finds the method by its name string, so renaming EndDailyReward would
			// silently stop the claim from completing.
			Invoke ("EndDailyReward", 1f);
		} else {
			CloseWithoutReceiveAnything ();
		}
		if (UpdateTimeCorotine != null) {
			StopCoroutine (UpdateTimeCorotine);
		}
		Singleton<SoundController>.Instance.playButtonSound ();
	}

	public override void OnTouchBackKey ()
	{
		// The back key follows the claim path, so pressing back in claim mode still grants the
		// reward.
		OnTouchClaimButton ();
	}

	public override void OnTouchCloseButton ()
	{
		if (canClaim) {
			// A claim's pending end step is cancelled, so the reward is granted once, now.
			CancelInvoke ("EndDailyReward");
			EndDailyReward ();
		} else {
			CloseWithoutReceiveAnything ();
		}
		Singleton<SoundController>.Instance.playButtonSound ();
	}

	private void CloseWithoutReceiveAnything ()
	{
		hideWithAction (() => {
			disable ();
			MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
		});
	}

	private void disableUIButton (Transform button)
	{
		button.GetComponent<Button> ().interactable = false;
	}

	private void enableUIButton (Transform button)
	{
		button.GetComponent<Button> ().interactable = true;
	}

	/// <summary>
	/// Runs after the hide animation: it saves the reward, disables the dialog and refreshes the
	/// next-claim time. In the first-time tutorial, the rewarded cat named in the reward is placed
	/// in the garden and its meows are paused one second later.
	/// </summary>
	private void EndDailyReward ()
	{
		hideWithAction (() => {
			SaveReward (mRewardList);
			disable ();
			MonoSingleton<SimulationInstanceBehaviour>.Instance.setNextTimeReceiveDailyReward (0);
			MonoSingleton<SimulationInstanceBehaviour>.Instance.updateTimeDailyReward ();
			if (MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorialPhaseOne()) {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.FinishFirstTimeTutorialPart();
				MonoSingleton<SimulationInstanceBehaviour>.Instance.black.turnOff();
				MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPreventRayCast.SetActive (false);
				string catName = mRewardList["name"].ToString () ;

				// Add 1 cat into garden
				CatItemBehaviour.PlaceMeowOnGarden (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden, catName, MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.transform.position, null);
				MonoSingleton<AppManager>.Instance.SafeRunAction (
					MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.PauseAllMeow, 1f
				);

			} else {
				// Gifts open the unbox dialog and return early, skipping the bus check and final
				// save below. The reward was already saved in SaveReward.
				if (isRewardGift) {
					var dialog = AppManager.ShowDialog<UnboxReward> ("prefabs/simulation/DialogUnboxReward");
					if (dialog == null) {
						return;
					}
					// If the gift carries no "reward" entry, a fixed entry is appended to the
					// player's acquired-reward list (created if null), and that list is passed to
					// the dialog instead.
					if (!mRewardList.ContainsKey ("reward")) {
						if (PlayerData.Current.rewardAcquired == null) {
							PlayerData.Current.rewardAcquired = new List<int> ();
						}
						PlayerData.Current.rewardAcquired.Add (8);
						dialog.Init (PlayerData.Current.rewardAcquired);
					} else {
						dialog.Init (mRewardList);
					}
					return;
				} else {
					MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI (true);
				}
			}
			MonoSingleton<SimulationInstanceBehaviour>.Instance.CheckBusIsEmptyAll ();
			PlayerData.Save ();
		});
	}
}
