/*
 * Offers more fish, either for diamonds or by watching a rewarded video. When no video is ready,
 * it shows a No Ads button in its place. A diamond purchase checks the balance, then either
 * credits the fish or closes the dialog and points the player to the diamond shop. Each success
 * path updates the food bowl and closes the dialog, which restores the simulation UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogMoreFoodBehaviour : Dialog
{
	public Button btnWatchVideo;
	public Button btnNoAds;
	public Button btnClose;
	public Button btnAskFriends;

	/// <summary>
	/// Fish granted by both the diamond purchase and the rewarded video.
	/// </summary>
	const int PURCHASE_NUM_OF_FOOD = 90;

	[Header("UI")]
	public Text FreeFood;
	public Text titletxt;
	public Text buytxt;
	public Text askfriendstxt;

	protected override void Init()
	{
		base.Init();

		// Exactly one of Watch Video or No Ads is offered, depending on whether the moreFood ad is
		// ready. enable() repeats this for a dialog that is shown again without a new Init.
		btnWatchVideo.interactable = Singleton<AdsManager>.Instance.GetIsReady(AdsId.moreFood);
		if (btnWatchVideo.interactable) {
			btnNoAds.gameObject.SetActive (false);
		} else {
			btnNoAds.gameObject.SetActive (true);
		}
	}

	public override void enable()
	{
		base.enable();

		btnWatchVideo.interactable = Singleton<AdsManager>.Instance.GetIsReady(AdsId.moreFood);
		if (btnWatchVideo.interactable) {
			btnNoAds.gameObject.SetActive (false);
		}else {
			btnNoAds.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Labels are reassigned each time the object is enabled, so they follow the current language.
	/// </summary>
	protected override void OnEnable ()
	{
		base.OnEnable ();
		FreeFood.text = Singleton<GameText>.Instance.TEXT_DIALOG_FREE;
		titletxt.text = Singleton<GameText>.Instance.TEXT_PREFAB_MORE_FOOD_TITLE;
		buytxt.text = Singleton<GameText>.Instance.TEXT_DIALOG_BUY;
		askfriendstxt.text = Singleton<GameText>.Instance.TEXT_BUTTON_ASK_FRIENDS;

	}
	public override void OnTouchCloseButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();

		hideWithAction(() =>
		{
			destroy();
			MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
		});
	}

	public void OnBuyClick()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		var diamondCost = GameModel.Instance.PURCHASE_MORE_FOOD_DIAMOND_COST;

		// A balance exactly equal to the cost succeeds and leaves 0 diamonds.
		if (PlayerData.Current.diamond >= diamondCost)
		{
			OnPurchaseSuccess(diamondCost, PURCHASE_NUM_OF_FOOD);
		}
		else
		{
			OnPurchaseFail();
		}
	}

	public void OnWatchVideoClick()
	{
		Singleton<SoundController>.Instance.playButtonSound();

		Singleton<AnalyticManager>.Instance.SetRewardAdsPlayEvent("FREE_FISH");

        // The delegate runs only when the ad reports a reward. It adds 90 fish, refreshes the bowl
        // and closes the dialog.
        Singleton<AdsManager>.Instance.ShowRewardedVideoAds(AdsId.moreFood, delegate()
        {
            PlayerData.Current.fish += PURCHASE_NUM_OF_FOOD;
            MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.UpdateFoodNumber(PlayerData.Current.fish);
            OnTouchCloseButton();
		});
	}

	/// <summary>
	/// Both alert callbacks reopen a new MoreFood dialog. The parent GameObject is destroyed
	/// directly here instead of calling destroy().
	/// </summary>
	public void OnTouchNoAds(){
		hideWithAction (() => {
			AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_ADS_NOT_AVAILABLE_TITLE, 
			                     Singleton<GameText>.Instance.TEXT_ADS_NOT_AVAILABLE_DESC, 
			                     delegate() {
				AppManager.ShowDialog("prefabs/simulation/DialogMoreFood");
			}, delegate() {
				AppManager.ShowDialog("prefabs/simulation/DialogMoreFood");
			}, string.Empty, 2, "overlay");
			Destroy(transform.parent.gameObject);
		});
	}
		
	public void OnAskFriendsClick()
	{
	}

	/// <summary>
	/// The balance is changed first so that analytics records the new total. For example, 150
	/// diamonds with a cost of 50 leaves 100, and fish rise by 90. Closing starts before
	/// PlayerData.Save.
	/// </summary>
	private void OnPurchaseSuccess(int diamondCost, int fistGain)
	{
		PlayerData.Current.diamond -= diamondCost;
		PlayerData.Current.fish += fistGain;

		Singleton<AnalyticManager>.Instance.SetDiamondUseEvent (diamondCost, PlayerData.Current.diamond, "MORE_FISH", "NONE", "NONE");
		MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.UpdateFoodNumber(PlayerData.Current.fish);
		OnTouchCloseButton();

		PlayerData.Save();
	}

	/// <summary>
	/// Confirming the alert opens the shop on the diamond tab with IAP source "FISH". Dismissing it
	/// only restores the UI.
	/// </summary>
	private void OnPurchaseFail()
	{
		hideWithAction(() => 
		{
			destroy();
			AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC,
			                     delegate()
			{
				MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, delegate() {
					MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
				});
				IAPController.SetIAPSource("FISH", "NONE");
			},
				delegate() {
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
			}
			);
		});
	}
}
