/*
 * Runs the coin shop panel, where coins are bought with diamonds or earned by watching a rewarded
 * ad. A paid pack tap opens moreCoinDialog. Its confirm action records the pack type and checks
 * the diamond balance in purchaseCoin. On success, OnPurchaseSuccess moves the balances, posts an
 * earn event, refreshes the on-screen totals, starts a burst of flying coins and saves. Handlers
 * leave type and coinEffectStartPosition in fields, and the analytics call and effect coroutine
 * read them later. The free pack skips the dialog and pays out from the ad callback.
 */
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MoreCoins : MonoBehaviour
{
    public Text[] UIPackName;

    [Header("Config")]
    public Text[] txtCoinGains;
    public Button butonReward;
    public Image DisableButtonReward;
    [HideInInspector]
    public string source;
    [HideInInspector]
    public string type;
    public Text UILabelName;

    private Vector3 coinEffectStartPosition;

    public static MoreCoins Instance;
    public DialogMoreCoin moreCoinDialog;

    public Button BtnNoAds;
    public DialogMoreCoin DialogNoAds;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    protected void Start()
    {
        for (int i = 0; i < txtCoinGains.Length; i++)
        {
            // Each row of coinIAPList is one pack: index 0 is its diamond price and the player's
            // Level indexes its coin gain, so these labels show the gain at the level held when
            // Start ran.
            txtCoinGains[i].text = GameModel.Instance.coinIAPList[i][PlayerData.Current.Level].ToString();
        }
    }

	protected void OnEnable(){
        for (int i = 0; i < UIPackName.Length; i++)
        {
            UIPackName[i].text = Singleton<GameText>.Instance.CoinShopPackNames[i];
        }

        // Every time the panel is shown, the free-coin button and its grey overlay follow ad
        // readiness, and the No Ads button appears exactly when the ad is not ready.
        butonReward.interactable = Singleton<AdsManager>.Instance.GetIsReady(AdsId.moreCoins);
        DisableButtonReward.gameObject.SetActive(!butonReward.interactable);
        UILabelName.text = Singleton<GameText>.Instance.TEXT_TITLE_MORE_COINS; 
        if (butonReward.interactable)
        {
            BtnNoAds.gameObject.SetActive(false);
        }
        else
        {
            BtnNoAds.gameObject.SetActive(true);
        }
    }

    public void OnTouchSmallPackButton()
    {
        // The dialog gets the pack's diamond price. The confirm action sets type before
        // purchaseCoin because the coin-purchase analytics read it. coinEffectStartPosition is
        // assigned after purchaseCoin, but the effect coroutine first waits 0.1 s, so the first
        // coin spawns after this assignment.
        moreCoinDialog.Init(GameModel.Instance.coinIAPList[0][0], Singleton<GameText>.Instance.CoinShopPackNames[0],
            () =>
            {
                type = "PILE_OF_COINS";
                // Do sound
                Singleton<SoundController>.Instance.playButtonSound();
                purchaseCoin(GameModel.Instance.coinIAPList[0]);
                //links to small pack button
                coinEffectStartPosition = txtCoinGains[0].transform.position;
            },null);
    }

    public void OnTouchMediumPackButton()
    {
        moreCoinDialog.Init(GameModel.Instance.coinIAPList[1][0], Singleton<GameText>.Instance.CoinShopPackNames[1],
			() =>
			{
                type = "BAG_OF_COINS";
                // Do sound
                Singleton<SoundController>.Instance.playButtonSound();
                purchaseCoin(GameModel.Instance.coinIAPList[1]);
                //links to medium pack button
                coinEffectStartPosition = txtCoinGains[1].transform.position;
            },null);
    }

    public void OnTouchBigPackButton()
    {
        moreCoinDialog.Init(GameModel.Instance.coinIAPList[2][0], Singleton<GameText>.Instance.CoinShopPackNames[2],
			() =>
			{
                type = "CHEST_OF_COINS";
                Singleton<SoundController>.Instance.playButtonSound();
                purchaseCoin(GameModel.Instance.coinIAPList[2]);
                //links to big pack button
                coinEffectStartPosition = txtCoinGains[2].transform.position;
            },null);
    }

    public void OnTouchFreePackButton()
    {
        type = "FREE_COINS";
        Singleton<SoundController>.Instance.playButtonSound();
        coinEffectStartPosition = txtCoinGains[3].transform.position;
        Singleton<AdsManager>.Instance.ShowRewardedVideoAds(AdsId.moreCoins, () =>
        {
            Singleton<AnalyticManager>.Instance.SetRewardAdsPlayEvent("FREE_COINS");
            // The reward is row 3 at the player's Level at zero diamond cost; isReward keeps
            // OnPurchaseSuccess from logging diamond-use and coin-purchase analytics.
            var coinPack = GameModel.Instance.coinIAPList[3][PlayerData.Current.Level];
            OnPurchaseSuccess(diamondcost : 0, coingain : coinPack, isReward : true);
        }, 
        () =>
        {
            // Both alert callbacks are the empty CompleteAction, so a failed ad changes nothing
            // else.
            AppManager.ShowAlert(
                            Singleton<GameText>.Instance.TEXT_REWARD_FAILED_TITLE, 
                            Singleton<GameText>.Instance.TEXT_REWARD_FAILED_DESC,
                            CompleteAction,
                            CompleteAction);
            
        });
    }

    private void CompleteAction()
    {
        
    }

    /// <summary>
    /// Column 0 of the pack row is the price and column Level the gain, and a balance equal to the
    /// price is enough. For example, with row {10, 100, 200}, Level 2 and 10 diamonds, the player
    /// pays 10, ends on 0 diamonds and gains 200 coins.
    /// </summary>
    void purchaseCoin(int[] coinPack)
    {
        int diamond = PlayerData.Current.diamond;
        int cost = coinPack[0];
        int gain = coinPack[PlayerData.Current.Level];
        if (diamond >= cost)
        {
            OnPurchaseSuccess(cost, gain);
        }
        else
        {
            OnPurchaseFail();
        }
    }

    private void InstantiateCoinEffect()
    {
        // Takes a pooled flying coin and starts it within 2 units of the tapped pack's label. It
        // flies to the simulation scene's coin anchor, or to the shop's coin text in State_Game,
        // and to the world origin in any other scene.
        var obj = Singleton<GlobalObjectPool>.Instance.getFromPool(GlobalObjectPool.objectsIndex.coinFly, true);

        obj.transform.position = coinEffectStartPosition + Random.insideUnitSphere * 2;
        FlyToTargetBehaviour behav = obj.GetComponent<FlyToTargetBehaviour>();
        var endPos = Vector3.zero;
        if (GameUtils.IsInSimulationScene())
        {
            endPos = MonoSingleton<SimulationInstanceBehaviour>.Instance.CoinChild.position;
        }
        else if (SceneManager.GetActiveScene().name == "State_Game")
        {
            endPos = ShopManager.Instance.UITextCoins.transform.position;
        }
        behav.SortLayer();
        behav.SetFlyTo(endPos);
    }

    /// <summary>
    /// Spawns five coins 0.1 s apart, the first after 0.1 s, so the burst lasts half a second.
    /// </summary>
    private IEnumerator GetCoinSuccessEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.1f);
            InstantiateCoinEffect();
        }
    }

    private void ShowCoinFlyEffect()
    {
        // Runs on AppManager rather than on this component, so the burst keeps going if the shop
        // panel is deactivated or destroyed, which would stop a coroutine owned here.
        MonoSingleton<AppManager>.Instance.StartCoroutine(GetCoinSuccessEffect());
    }

    /// <summary>
    /// Greys every Image under the button, the button's own included; the finally block makes the
    /// button non-interactable even if tinting throws.
    /// </summary>
    protected virtual void disableButton(Button button)
    {
        var images = button.GetComponentsInChildren<Image>();
        try
        {
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = Color.grey;
            }
        }
        finally
        {
            button.interactable = false;
        }
    }

    protected virtual void enableButton(Button button)
    {
        var images = button.GetComponentsInChildren<Image>();
        try
        {
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = Color.white;
            }
        }
        finally
        {
            button.interactable = true;
        }
    }

    /// <summary>
    /// Diamonds are subtracted as given, relying on purchaseCoin having checked that the balance
    /// covers the cost; the default arguments make a zero-cost, zero-gain call.
    /// </summary>
    private void OnPurchaseSuccess(int diamondcost = 0, int coingain = 0, bool isReward = false)
    {
        PlayerData.Current.coin += coingain;

        PlayerData.Current.diamond -= diamondcost;
        if (!isReward)
            Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(diamondcost, PlayerData.Current.diamond,
                "MORE_COINS", "NONE", "NONE");
        EventDispatcher.Instance.PostEvent(EventID.OnEarnCoins, coingain);
        // Any scene that is not the simulation scene refreshes through GameInstanceBehaviour.
        if (GameUtils.IsInSimulationScene())
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
        }
        else
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
        }

        ShowCoinFlyEffect();
        PlayerData.Save();

        if (!isReward)
        {
            // A garden name is sent only when source is UNLOCK_GARDEN, and only the simulation
            // scene supplies one; otherwise NONE is sent.
            string gardenType = "NONE";
            if (GameUtils.IsInSimulationScene())
            {
                gardenType = GameUtils.GetGardenName(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID, true);
            }
            Singleton<AnalyticManager>.Instance.SetCoinPurchasedEvent(type, PlayerData.Current.Level, source, 
                source == "UNLOCK_GARDEN" ? gardenType : "NONE", PlayerData.Current.coin);
        }


    }

    /// <summary>
    /// While the shop is open, its fade shows behind the alert. Confirming jumps to the diamond tab
    /// and clears the fade, while cancelling only clears it. Both callbacks re-check the shop
    /// because it may close while the alert is up.
    /// </summary>
    private void OnPurchaseFail()
    {
        if (ShopManager.Instance != null && ShopManager.Instance.IsShopOpening)
        {
            ShopManager.Instance.OpenFade();
        }

        AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE,
            Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC,
            () =>
            {
                if (ShopManager.Instance != null && ShopManager.Instance.IsShopOpening)
                {
                    ShopManager.Instance.MovingToShop(OpenShopTo.Diamond);
                    ShopManager.Instance.CloseFade();
                }
            },
            () =>
            {
                if (ShopManager.Instance != null && ShopManager.Instance.IsShopOpening)
                {
                    ShopManager.Instance.CloseFade();
                }
            },
            string.Empty, 4, "top");

    }

    public void OnTouchNoAds()
    {
        DialogNoAds.InitNoAds();
    }

    public void OnDestroy()
    {
        Instance = null;
    }
}
