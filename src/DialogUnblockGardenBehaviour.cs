/*
 * Shows the unlock offer for the current garden and charges coins or diamonds to unlock it. enable
 * picks prices from per-garden tables indexed by the garden's mIndex minus one, chooses the
 * regular or sale buttons from SALE_PERCENT, and stores the prices in price_coin and
 * price_diamond. The touch handlers compare those stored prices with the player's balance,
 * subtract on success and call _unblockBoard, or otherwise hide the UI and offer the shop.
 * _unblockBoard registers the garden and may queue a rating prompt; after the hide animation it
 * marks the garden and its cats unlocked, saves, and reports achievement progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogUnblockGardenBehaviour : Dialog
{
	//IMAGE + TEXT
	public Sprite[] textures;
	public Image avatar;
	public Text title;
	public Button BtnBuyCoin;
	public Button BtnBuyCoinSale;
	public Button BtnBuyDiamond;
	public Button BtnBuyDiamondSale;
	private string[] listTitle;
	private int price_coin;
	private int price_diamond;
	/// <summary>
	/// Coin price per garden, indexed by mIndex - 1, so the ten entries cover mIndex 1 to 10.
	/// </summary>
	public static int[] COIN_COST = new int[]
	{
		2000,
		5000,
		12000,
		30000,
		50000,
		80000,
		120000,
		200000,
		320000,
		500000
	};
	/// <summary>
	/// Diamond price per garden, indexed the same way as COIN_COST.
	/// </summary>
	private int[] DIAMOND_COST = new int[]
	{
		80,
		160,
		220,
		250,
		0,
		500,
		750,
		0,
		2000,
		2000
		
	};
	/// <summary>
	/// Percent off per garden; a value of 1 or more switches the description and the buttons to the
	/// sale layout.
	/// </summary>
	private int[] SALE_PERCENT = new int[10];
	
	void OnDestroy(){
		// Unloads each sprite through Resources.UnloadAsset and clears its slot so the array keeps
		// no reference to it.
		for (int i=0; i<textures.Length; i++) {
			Resources.UnloadAsset (textures[i]);
			textures[i] = null;
		}
	}
	
	protected override void Init(){
		base.Init ();
		// The description text is taken from the third child (index 2) of this dialog's transform.
		Text description=AppManager.SafeGetChildComponent<Text>(transform,2);
		description.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		title.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		listTitle = Singleton<GameText>.Instance.UNLOCKGARDENTITLES;
		// A sale percent of 1 or more is formatted into the sale description; otherwise the plain
		// unlock description is used.
		if (SALE_PERCENT [MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1] >= 1) {
			AppManager.SafeSetText(description, Singleton<GameText>.Instance.ConvertText (string.Format(Singleton<GameText>.Instance.TEXT_FROZEN_BAMBOO_SALE_OFF, SALE_PERCENT [MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1]), 30, 7));
		}
		else 
		{
			AppManager.SafeSetText(description, Singleton<GameText>.Instance.TEXT_PREFAB_UNLOCK_GARDEN_DESC);
		}
	}
	
	public override void enable(){
		// Init runs first because it fills listTitle, which is indexed below.
		Init ();
		base.enable ();
		int idx = 0;
		// Any exception in these lookups is swallowed, so idx stays 0 and the regular-price path
		// runs, and the avatar or title may keep their earlier values.
		try{
			idx = SALE_PERCENT[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
			avatar.sprite = textures [MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
			title.text = listTitle [MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
		}
		catch{
			
		}
		// With a sale, both prices go through GetSalePrice and the sale buttons show the new price
		// at child 0 and the struck-through original at child 1; e.g. 5000 coins at 25% off shows
		// 3750 above a struck-through 5000.
		if (idx >0) 
		{ 
			int value_c = COIN_COST[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
			int value_d = DIAMOND_COST[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
			price_coin = GetSalePrice(value_c, idx);
			price_diamond = GetSalePrice(value_d, idx);
			BtnBuyCoin.gameObject.SetActive(false);
			BtnBuyDiamond.gameObject.SetActive(false);
			BtnBuyCoinSale.gameObject.SetActive(true);
			BtnBuyDiamondSale.gameObject.SetActive(true);
			BtnBuyCoinSale.transform.GetChild (0).GetComponent<Text> ().text = ""+price_coin;
			BtnBuyCoinSale.transform.GetChild (1).GetComponent<Text> ().text = StrikeThought("" + value_c);
			BtnBuyDiamondSale.transform.GetChild (0).GetComponent<Text> ().text = ""+price_diamond;
			BtnBuyDiamondSale.transform.GetChild (1).GetComponent<Text> ().text = StrikeThought("" + value_d);
		} else {
			// Without a sale the table prices are used unchanged and only the regular buttons are
			// shown.
			price_coin =  COIN_COST[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
			price_diamond =  DIAMOND_COST[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
			BtnBuyCoin.gameObject.SetActive(true);
			BtnBuyDiamond.gameObject.SetActive(true);
			BtnBuyCoinSale.gameObject.SetActive(false);
			BtnBuyDiamondSale.gameObject.SetActive(false);
			BtnBuyCoin.transform.GetChild(0).GetComponent<Text>().text = ""+price_coin;
			BtnBuyDiamond.transform.GetChild(0).GetComponent<Text>().text =  ""+price_diamond;
		}
	}
	
	protected override void OnEnable ()
	{
		base.OnEnable ();
		// Cleared after the base enable logic has run.
		AppManager.mCurrentActiveDialog = null;
	}
	
	public void OnTouchCoinButton(){


        // Uses price_coin as last set by enable, so enable must have run for the current garden
        // before this button is touched.
        if (PlayerData.Current.coin >= price_coin)
        {
            PlayerData.Current.coin -= price_coin;
            // Coins are subtracted before _unblockBoard, and the analytics event afterwards
            // reports the price and the remaining balance.
            _unblockBoard();
            string gardenName = GameUtils.GetGardenName(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID);
            Singleton<AnalyticManager>.Instance.SetCoinUseEvent(price_coin, PlayerData.Current.coin,
                MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID, "GARDEN_UNLOCK", gardenName);
        }
        else
        {
            // Not enough coins: the UI is hidden for an alert whose first callback opens the coin
            // shop (restoring the UI from the shop's first callback and setting
            // MoreCoins.Instance.source in its second) and whose second callback restores the UI.
            MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
            AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE,
                            Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_DESC, delegate()
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Coin, delegate()
                    {
                        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
                    }, delegate()
                    {
                        MoreCoins.Instance.source = "UNLOCK_GARDEN";
                    });
                }, delegate()
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
                });
        }


	}
	
	public void OnTouchDiamondButton(){
		if (PlayerData.Current.diamond >= price_diamond){

            string gardenName = GameUtils.GetGardenName(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID);
            // Diamonds are subtracted and the analytics event is sent before _unblockBoard, the
            // reverse of the coin handler's order.
            PlayerData.Current.diamond -= price_diamond;
            Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(price_diamond, PlayerData.Current.diamond, "UNLOCK_GARDEN", gardenName, "NONE");
            _unblockBoard();
        }
		else
        {
            // Same fallback as the coin handler, but it opens the diamond shop and sets the IAP
            // source instead.
            MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
            AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE,
                            Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, delegate()
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, delegate()
                    { MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();},
                    delegate()
                    { IAPController.SetIAPSource("UNLOCK_GARDEN"); });
                }, delegate() { MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(); });
        }
	}

    void _unblockBoard()
    {
        // With no current garden the method returns before touching the garden list or saving.
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden == null)
        {
            return;
        }
        Singleton<SoundController>.Instance.playButtonSound();
        // Refreshes the shown balances after the caller's subtraction.
        MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenList.Add(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden);

        if (!DialogRating.HaveUserFinishRatingGame())
        {
            // The first-garden rating prompt is tried before the second; ShowRating stores 1 for
            // one that was shown.
            if (PlayerPrefs.GetInt("record_rate_first_garden") != 1)
            {
                // The prompt runs through SafeRunAction, which hides the UI before ShowRating.
                MonoSingleton<AppManager>.Instance.SafeRunAction(() =>
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
                    AppManager.ShowRating("record_rate_first_garden");
                });
            }
            else if (PlayerPrefs.GetInt("record_rate_second_garden") != 1)
            {
                MonoSingleton<AppManager>.Instance.SafeRunAction(() =>
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
                    AppManager.ShowRating("record_rate_second_garden");
                });
            }
        }
        // Reports the unlock through EngageOffer, then records the garden's name in newLandInWeek.
        string gardenname = GameUtils.GetGardenName(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID);
        Singleton<AnalyticManager>.Instance.EngageOffer("OfferUnlockGardenDecisionPoint", null, gardenname);

        PlayerData.Current.newLandInWeek = GameUtils.GetGardenName(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID, false);

        // The remaining steps run inside hideWithAction's callback, so the unlock flag, cat
        // unlocks and save happen only once the dialog has hidden.
        hideWithAction(delegate
        {
            disable();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.isUnblock = true;
            MonoSingleton<SimulationInstanceBehaviour>.Instance.ReloadCatbook();
            foreach (var catItem in MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.catList)
            {
                catItem.Value.IsLocked = false;
            }
            // Saves after isUnblock and every cat's IsLocked flag have changed, so those changes
            // are included.
            PlayerData.Save();
            // Starts at -1, so it ends at the number of unlocked gardens minus one; with 3
            // unlocked gardens it is 2 and the achievement receives 100.
            int numberGarden = -1;
            for (int i = 0; i< PlayerData.Current.gardens.Count; ++i)
            {
                if(PlayerData.Current.gardens[i].isUnblock)
                {
                    ++numberGarden;
                    // An OnUnlockGadern event is posted for every unlocked garden in the player
                    // data, not only the one just unlocked.
                    EventDispatcher.Instance.PostEvent(EventID.OnUnlockGadern, PlayerData.Current.gardens[i].mID);
                }
            }
            Singleton<AchievementController>.Instance.UnlockAchievement(Achievement.EXPLORER, numberGarden*50,delegate(bool result){});
        });
    }

    private int GetSalePrice(int originalPrice, int salePercent)
    {
        // Scales by (100 - percent) / 100 in float and truncates toward zero; e.g. 5000 at 25
        // gives 5000 * 0.75 = 3750. A percent of 0 returns the price unchanged.
        if (salePercent == 0)
            return originalPrice;
        else return (int)(originalPrice * ((100f - salePercent) / 100f));
    }
    private string StrikeThought(string s)
    {
        // Puts the combining long stroke overlay U+0336 after every character, so "500" becomes
        // six characters drawn as a struck-through 500.
        string strikethrough = string.Empty;
        foreach (char c in s)
        {
            strikethrough = strikethrough + c + '\u0336';
        }
        return strikethrough;
    }

    }
