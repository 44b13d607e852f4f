/*
 * Coin shop dialog that trades diamonds for coins, or grants free coins after a rewarded ad. Each
 * row of GameModel.Instance.coinIAPList is read as the diamond cost at index 0 and the coin amount
 * at the player's Level index, so Level must be at least 1 and inside every row. A purchase or
 * reward updates PlayerData, posts OnEarnCoins, refreshes the simulation HUD, flies coin effects,
 * hides the dialog and restores whichever UI was behind it; a diamond shortfall offers the diamond
 * shop instead. source and type feed analytics, and mEndAction, when set, replaces the usual UI
 * restore.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DialogCoinShopBehaviour : Dialog
{
    public Text[] txtCoinGains;

    public Button butonReward;

    [HideInInspector]
    public string source, type;

    Vector3 coinEffectStartPosition;

    protected override void Init()
    {
        base.Init();
        // Children are found by index: child 1 holds the title and children 2 to 5 are the pack
        // rows, whose first child is the name label.
        Text title = transform.GetChild(1).GetChild(0).GetComponent<Text>();
        title.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(title, Singleton<GameText>.Instance.TEXT_PREFAB_SHOP_TITLE);
        for (int i = 2; i < 6; i++)
        {
            Text t = AppManager.SafeGetChildComponent<Text>(transform, i, 0);
            t.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
            // Child i takes CoinShopPackNames[i - 2], so rows 2 to 5 map to names 0 to 3.
            AppManager.SafeSetText(t, Singleton<GameText>.Instance.CoinShopPackNames[i - 2]);
        }
        // Label of the free pack's button, nested under row 5.
        Text free = AppManager.SafeGetChildComponent<Text>(transform, 5, 3, 0);
        free.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(free, Singleton<GameText>.Instance.TEXT_DIALOG_FREE);
        for (int i = 0; i < txtCoinGains.Length; i++)
        {
            // Example: a row {20, 100, 150} at Level 2 shows 150.
            txtCoinGains[i].text = GameModel.Instance.coinIAPList[i][PlayerData.Current.Level] + "";
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Keeps the free pack from being tapped while no moreCoins ad is ready.
        butonReward.interactable = Singleton<AdsManager>.Instance.GetIsReady(AdsId.moreCoins);
    }

    public void OnTouchSmallPackButton()
    {
        type = "PILE_OF_COINS";

        Singleton<SoundController>.Instance.playButtonSound();
        purchaseCoin(GameModel.Instance.coinIAPList[0]);
        // Set after purchaseCoin, which is still early enough: the coin coroutine waits 0.1 s
        // before reading this position.
        coinEffectStartPosition = transform.GetChild(2).transform.position;
    }

    public void OnTouchMediumPackButton()
    {
        type = "BAG_OF_COINS";

        Singleton<SoundController>.Instance.playButtonSound();
        purchaseCoin(GameModel.Instance.coinIAPList[1]);
        coinEffectStartPosition = transform.GetChild(3).transform.position;
    }

    public void OnTouchBigPackButton()
    {
        type = "CHEST_OF_COINS";

        Singleton<SoundController>.Instance.playButtonSound();
        purchaseCoin(GameModel.Instance.coinIAPList[2]);
        coinEffectStartPosition = transform.GetChild(4).transform.position;
    }

    public void OnTouchFreePackButton()
    {
        type = "FREE_COINS";
        Singleton<SoundController>.Instance.playButtonSound();

        coinEffectStartPosition = transform.GetChild(5).transform.position;

        Singleton<AdsManager>.Instance.ShowRewardedVideoAds
        (
            AdsId.moreCoins,
            () =>
            {
                Singleton<AnalyticManager>.Instance.SetRewardAdsPlayEvent("FREE_COINS");
                // Row 3 is the free pack; its index 0 cost is not charged, since the diamond cost
                // passed is 0.
                int coingain = GameModel.Instance.coinIAPList[3][PlayerData.Current.Level];
                OnPurchaseSuccess(0, coingain, true);
            },
            () =>
            {
                // When the ad gives no reward, the shop closes and an alert shows; both of its
                // buttons restore the UI through closeDialog.
                hideWithAction(() =>
                {
                    destroy();
                    AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_REWARD_FAILED_TITLE, Singleton<GameText>.Instance.TEXT_REWARD_FAILED_DESC, closeDialog, closeDialog,
                        string.Empty, -9999, "overlay");
                });
            },
            null
        );
    }

    void closeDialog()
    {
        // From a PURCHASE_OFFER source the scene UI is left alone. Otherwise the simulation UI is
        // shown unless the shop is opening, or the dressing room UI is re-enabled when it is
        // showing its shop.
        if (GameUtils.IsInSimulationScene() && source != "PURCHASE_OFFER")
        {
            if (Singleton<DressingRoomBehaviour>.Instance.state != DressingRoomBehaviour.DressingRoomState.ShowShop)
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(!ShopManager.Instance.IsShopOpening);
            else
                Singleton<DressingRoomBehaviour>.Instance.EnableUI();
        }

        if (mEndAction != null)
        {
            // Runs at most once, then cleared.
            mEndAction();
            mEndAction = null;
        }
    }

    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        hideWithAction(() =>
        {
            destroy();
            closeDialog();
        });
    }

    void purchaseCoin(int[] coinPack)
    {
        int diamond = PlayerData.Current.diamond;
        int cost = coinPack[0];//diamond cost
        int coingain = coinPack[PlayerData.Current.Level];//coin give 
        // Example: 15 diamonds against a cost of 20 fails; 20 against 20 succeeds.
        bool isPurchaseSuccess = diamond >= cost;
        if (isPurchaseSuccess)
        {
            OnPurchaseSuccess(cost, coingain);
        }
        else
        {
            OnPurchaseFail();
        }
    }

    void InstantiateCoinEffect()
    {
        GameObject go = Singleton<GlobalObjectPool>.Instance.getFromPool(GlobalObjectPool.objectsIndex.coinFly, true);
        // Scatters each coin within a radius-2 sphere so the five coins do not overlap.
        go.transform.position = coinEffectStartPosition + Random.insideUnitSphere * 2;

        FlyToTargetBehaviour fl = go.GetComponent<FlyToTargetBehaviour>();
        Vector3 coinChildPos = Vector3.zero;
        // Outside the simulation scene the coins fly to the world origin.
        if (GameUtils.IsInSimulationScene())
            coinChildPos = MonoSingleton<SimulationInstanceBehaviour>.Instance.CoinChild.position;

        fl.SetFlyTo(coinChildPos);
        fl.SortLayer();
    }

    IEnumerator GetCoinSuccessEffect()
    {
        // Five coins, one every 0.1 s.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.1f);
            InstantiateCoinEffect();
        }
    }

    void ShowCoinFlyEffect()
    {
        // Run on AppManager, so the coroutine keeps going after the hide destroys this dialog.
        MonoSingleton<AppManager>.Instance.StartCoroutine(GetCoinSuccessEffect());
    }

    void OnPurchaseSuccess(int diamondcost = 0, int coingain = 0, bool isReward = false)
    {
        // For a reward diamondcost is 0, so only coins change.
        PlayerData.Current.coin += coingain;
        PlayerData.Current.diamond -= diamondcost;
        if (!isReward)
        {
            Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(diamondcost, PlayerData.Current.diamond, "MORE_COINS", "NONE", "NONE");
        }

        // Balances are updated before the event is posted, so listeners read the new totals.
        EventDispatcher.Instance.PostEvent(EventID.OnEarnCoins, coingain);

        if (GameUtils.IsInSimulationScene())
            MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);

        ShowCoinFlyEffect();

        hideWithAction(() =>
        {
            destroy();
            // An end action set through setAction takes over the UI restore for both purchases and
            // rewards.
            if (mEndAction != null)
            {
                mEndAction();
                mEndAction = null;
            }
            else if (!isReward)
            {
                if (GameUtils.IsInSimulationScene())
                {
                    if (Singleton<DressingRoomBehaviour>.Instance.state != DressingRoomBehaviour.DressingRoomState.ShowShop)
                        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                    else
                        Singleton<DressingRoomBehaviour>.Instance.EnableUI();
                }
            }
            else
            {
                // Rewards end with an alert giving the amount; either of its buttons restores the
                // dressing room or simulation UI.
                AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_REWARD_TITLE, Singleton<GameText>.Instance.TEXT_REWARD_DESC + ": " + coingain + " coins",
                    () =>
                    {
                        if (Singleton<DressingRoomBehaviour>.Instance.state != DressingRoomBehaviour.DressingRoomState.ShowShop)
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                        else
                            Singleton<DressingRoomBehaviour>.Instance.EnableUI();
                    },
                    () =>
                    {
                        if (Singleton<DressingRoomBehaviour>.Instance.state != DressingRoomBehaviour.DressingRoomState.ShowShop)
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                        else
                            Singleton<DressingRoomBehaviour>.Instance.EnableUI();
                    }, string.Empty, 4, "overlay");
            }

        });

        // Saved at once, not in the hide callback, which runs only when the tween completes.
        PlayerData.Save();


        if (!isReward)
        {
            // Reads the current garden only for UNLOCK_GARDEN in the simulation scene with a garden.
            string gardenname = "NONE";
            if (source == "UNLOCK_GARDEN" && GameUtils.IsInSimulationScene() && MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden != null)
                gardenname = GameUtils.GetGardenName(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID, true);

            // Logs the pack type, the level, the source, the garden name and the coin total after
            // the purchase.
            Singleton<AnalyticManager>.Instance.SetCoinPurchasedEvent(type, PlayerData.Current.Level, source, gardenname, PlayerData.Current.coin);
        }
    }

    void OnPurchaseFail()
    {
        hideWithAction(() =>
        {
            destroy();
            // The yes button opens the diamond shop and tags the purchase source as MORE_COINS; no
            // and close both restore the dressing room or simulation UI.
            AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, () =>
            {
                AppManager.ShowDialog("prefabs/simulation/DialogDiamondShop", null, null);
                IAPController.SetIAPSource("MORE_COINS", "NONE");

            }, () =>
            {
                if (GameUtils.IsInSimulationScene())
                {
                    if (Singleton<DressingRoomBehaviour>.Instance.state == DressingRoomBehaviour.DressingRoomState.ShowShop)
                        Singleton<DressingRoomBehaviour>.Instance.EnableUI();
                    else
                        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                }

            }, () =>
            {
                if (GameUtils.IsInSimulationScene())
                {
                    if (Singleton<DressingRoomBehaviour>.Instance.state == DressingRoomBehaviour.DressingRoomState.ShowShop)
                        Singleton<DressingRoomBehaviour>.Instance.EnableUI();
                    else
                        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                }
            }, Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW, 4, "overlay");
        });
    }
}
