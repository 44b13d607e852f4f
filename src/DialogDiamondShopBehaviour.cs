/*
 * Runs the diamond shop dialog as a single static instance. Init localizes the title, the four
 * pack names under children 2 to 5 and the free-pack label. It also fills the diamond amounts from
 * GameModel.diamondIAPList and the prices from the IAP controller. Paid-pack buttons record where
 * the fly effect should start, disable the buttons and start an IAP purchase. The free pack plays
 * a rewarded ad and grants the amount at index 3 of diamondIAPList. Every close path destroys the
 * dialog, clears the static instance and goes through closeAction.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DialogDiamondShopBehaviour : StaticDialog<DialogDiamondShopBehaviour>
{
	public Text[] txtDiamondGains;
	[SerializeField] private Text[] txtPrice;
	public Button buttonReward;

	/// <summary>
	/// Origin of the diamond fly effect, set by each touch handler to the tapped pack's position
	/// and read by InstantiateDiamondEffect.
	/// </summary>
	Vector3 diamondEffectStartPosition;

	protected override void Init()
	{
		base.Init();
		Text txtName = transform.GetChild(1).GetChild(0).GetComponent<Text>();
		txtName.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		AppManager.SafeSetText(txtName, Singleton<GameText>.Instance.TEXT_PREFAB_SHOP_TITLE);

		// Children 2 to 5 are the packs, so i − 2 maps them to name indexes 0 to 3.
		for( int i = 2; i < 6; i++) 
		{
			Text itemName = AppManager.SafeGetChildComponent<Text>(transform, i, 0,-1,-1);
			itemName.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
			AppManager.SafeSetText(itemName, Singleton<GameText>.Instance.DiamondShopPackNames[i - 2]);
		}

		// Child 5 is the free pack, and its child 3's child 0 is the "free" label.
		Text txtFree = AppManager.SafeGetChildComponent<Text>(transform, 5,3,0);
		txtFree.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		AppManager.SafeSetText(txtFree, Singleton<GameText>.Instance.TEXT_DIALOG_FREE);

		for (int i = 0; i < txtDiamondGains.Length; i++) {
			txtDiamondGains [i].text = GameModel.Instance.diamondIAPList [i].ToString ();
		}
		// Prices are filled only once the localized list is non-empty. Each label i reads entry i
		// of that list.
		if (MonoSingleton<IAPController>.Instance.localizedPrice.Count > 0) {
			for (int i = 0; i < txtPrice.Length; i++) {
				txtPrice [i].text = MonoSingleton<IAPController>.Instance.localizedPrice [i];
			}
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// The free-diamond button is enabled only if the ad reported ready when the dialog was
		// enabled.
		buttonReward.interactable = Singleton<AdsManager>.Instance.GetIsReady (AdsId.moreDiamonds);
	}

	#region On touch
	public void OnTouchSmallPackButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		diamondEffectStartPosition = transform.GetChild(2).transform.position;
		disableAllButton();
		MonoSingleton<IAPController>.Instance.purchaseSmallDiamondPack();
	}

	public void OnTouchMediumPackButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		diamondEffectStartPosition = transform.GetChild(3).transform.position;
		disableAllButton();
		MonoSingleton<IAPController>.Instance.purchaseMediumDiamondPack();
	}

	public void OnTouchBigPackButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		diamondEffectStartPosition = transform.GetChild(4).transform.position;
		disableAllButton();
		MonoSingleton<IAPController>.Instance.purchaseBigDiamondPack();
	}

	public void OnTouchFreePackButton()
	{
		diamondEffectStartPosition = transform.GetChild(5).transform.position;
		// On a finished ad, the dialog is destroyed and the entry at index 3 of diamondIAPList is
		// added and saved. The HUD for the current scene is refreshed, and an alert whose close
		// runs closeAction is shown.
		Singleton<AdsManager>.Instance.ShowRewardedVideoAds (AdsId.moreDiamonds, () => {
			Singleton<AnalyticManager>.Instance.SetRewardAdsPlayEvent("FREE_DIAMONDS");
			hideWithAction (() => {
				destroy ();
				PlayerData.Current.diamond += GameModel.Instance.diamondIAPList [3];
				PlayerData.Save ();
				if (GameUtils.IsInSimulationScene ()) {
					MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond(true);
                } else if (SceneManager.GetActiveScene ().name == "State_Game") {
					MonoSingleton<GameInstanceBehaviour>.Instance.updateDiamond (true);
				}
					AppManager.ShowAlert (Singleton<GameText>.Instance.TEXT_REWARD_TITLE, Singleton<GameText>.Instance.TEXT_REWARD_DESC 
						+ ": " + GameModel.Instance.diamondIAPList [3] + " diamonds", closeAction, closeAction, string.Empty, -9999, "overlay");
					StaticDialog<DialogDiamondShopBehaviour>.Instance = null;
				});
		}, () => {
			// If the ad fails, no diamonds are granted. The dialog closes and shows a failure
			// alert that also ends in closeAction.
			hideWithAction(() => {
				destroy();
				AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_REWARD_FAILED_TITLE, Singleton<GameText>.Instance.TEXT_REWARD_FAILED_DESC, 
					closeAction, closeAction, string.Empty, -9999, "overlay");
				StaticDialog<DialogDiamondShopBehaviour>.Instance = null;
			});
		}, null);
	}
	#endregion

	#region Instantiate diamond effect
		
	void InstantiateDiamondEffect()
	{
		GameObject s = Singleton<GlobalObjectPool>.Instance.getFromPool(GlobalObjectPool.objectsIndex.diamondFly, true);
		// Each diamond starts at a random point within 2 units of the recorded origin.
		s.transform.position = diamondEffectStartPosition + Random.insideUnitSphere * 2.0f;

		FlyToTargetBehaviour flyBehaviour = s.GetComponent<FlyToTargetBehaviour>();
		Vector3 targetPosition = Vector3.zero;
		// If neither scene matches, the diamond flies toward the world origin.
		if (GameUtils.IsInSimulationScene())
		{
			targetPosition = MonoSingleton<SimulationInstanceBehaviour>.Instance.DiamondChild.position;
		}
        else if (SceneManager.GetActiveScene().name == "State_Game")
		{
			targetPosition = MonoSingleton<GameInstanceBehaviour>.Instance.diamondTransform.position;
		}
		flyBehaviour.SetFlyTo(targetPosition);
		flyBehaviour.SortLayer();
	}

	IEnumerator GetDiamondSuccessEffect()
	{
		// Spawns five diamonds 0.1 s apart.
		for(int i = 0; i < 5; ++i)
		{
			yield return new WaitForSeconds(0.1f);	
			InstantiateDiamondEffect();
		}
	}

	public void ShowDiamondFlyEffect() {
		// The coroutine runs on AppManager, so it keeps running after this dialog is destroyed.
		MonoSingleton<AppManager>.Instance.StartCoroutine(GetDiamondSuccessEffect());
	}		

	#endregion

	void closeDialog()
	{
		// In the simulation scene, unless the purchase came from an offer, the UI is restored: the
		// dressing room's if it is showing its shop, otherwise the simulation UI. In the game
		// scene, the dimmer and resource HUD are turned off and touch is re-enabled.
		if(GameUtils.IsInSimulationScene() && IAPController.GetIAPSource() != "PURCHASE_OFFER")
        {
			if (Singleton<DressingRoomBehaviour>.Instance.state != DressingRoomBehaviour.DressingRoomState.ShowShop)
			{
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
			}
			else
			{
				Singleton<DressingRoomBehaviour>.Instance.EnableUI();	
			}
		}
        else if (SceneManager.GetActiveScene().name == "State_Game") {
			MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff ();
			MonoSingleton<GameInstanceBehaviour>.Instance.resourceHUD.SetActive (false);
			PowerUpManager.Instance.enableTouchPowerUp (-1);
			BoardBehaviours.Instance.enableBoardTouch ();
		}
	}

   
	
	void closeAction()
	{
		// The caller's end action replaces the default UI restore and runs only once, because it
		// is cleared right after.
		if (mEndAction != null) {
			mEndAction();
            mEndAction = null;
        }
		else {
			closeDialog();
		}
    }

	#region On touch back key
	public override void OnTouchCloseButton()
	{
        Singleton<SoundController>.Instance.playButtonSound();
        EndDiamondShop();
	}

	public void EndDiamondShop()
	{
		// After the hide, the order is destroy, then closeAction, then clearing the static
		// instance.
		hideWithAction(() => {
			destroy();
            closeAction();
			StaticDialog<DialogDiamondShopBehaviour>.Instance = null;
		});
	}
	#endregion

}
