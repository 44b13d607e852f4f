/*
 * Runs the diamond shop panel: three paid packs are bought through IAPController and a fourth
 * comes free from a rewarded ad. ButtonArr holds one overlay image per buy button; disabling shows
 * the overlay and makes its parent Button non-interactable. A paid tap records where its effect
 * starts and locks every button before handing off to IAPController. CompleteAction unlocks them,
 * but the free button stays locked while no ad is ready.
 */
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MoreDiamonds : MonoBehaviour
{
    public Text[] UIPackName;

    [Header("Config")]
    public Text[] txtDiamondGains;

    [SerializeField]
    Text[] txtPrice;
    public Button buttonReward;
    
    [Header("Button Buy")]
    public Image[] ButtonArr;

    public Text UILabelName;

    public Button BtnNoAds;
    public DialogMoreCoin DialogNoAds;

    #region Singleton
    public static MoreDiamonds Instance;
    #endregion

    private Vector3 StartPositionEffect;

    void Awake()
    {
        Instance = this;
    }

    public void disableAllButton()
    {
        for (int i = 0; i < ButtonArr.Length; i++) disableButton(ButtonArr[i]);
    }

    public void enableAllButton()
    {
        for (int i = 0; i < ButtonArr.Length; i++)
        {
            // Index 3 is the free-pack button; with the ad not ready, buttons 0 to 2 are enabled
            // and 3 stays locked.
            if (i != 3 || i == 3 && Singleton<AdsManager>.Instance.GetIsReady(AdsId.moreDiamonds))enableButton(ButtonArr[i]);
        }
    }

    /// <summary>
    /// GetComponentInParent searches from the overlay's own object upward; if no Button is found,
    /// the catch leaves only the overlay change.
    /// </summary>
    protected virtual void disableButton(Image button)
    {
        button.gameObject.SetActive(true);
        try { button.GetComponentInParent<Button>().interactable = false; }
        catch { }
    }

    protected virtual void enableButton(Image button)
    {
        button.gameObject.SetActive(false);
        try { button.GetComponentInParent<Button>().interactable = true; }
        catch { }
    }

    public void ShowThankYou()
    {
    }

    // Use this for initialization
    protected void Start()
    {
        for (int i = 0; i < txtDiamondGains.Length; i++)
        {
            // Diamond gains are flat per pack, read from diamondIAPList with no level index.
            txtDiamondGains[i].text = GameModel.Instance.diamondIAPList[i].ToString();
        }

        // Prices are copied only once the store has reported any, pairing txtPrice[i] with
        // localizedPrice[i] by index.
        if (IAPController.Instance.localizedPrice.Count > 0)
        {
            for (int i = 0; i < txtPrice.Length; i++)
            {
                txtPrice[i].text = IAPController.Instance.localizedPrice[i];
            }
        }
    }

    protected void OnEnable()
    {
        for (int i = 0; i < UIPackName.Length; i++)
        {
            UIPackName[i].text = Singleton<GameText>.Instance.DiamondShopPackNames[i];
        }

        // Every time the panel is shown, the free button's overlay follows ad readiness, and the
        // No Ads button appears only when the ad is not ready.
        buttonReward.interactable = Singleton<AdsManager>.Instance.GetIsReady(AdsId.moreDiamonds);

        if (buttonReward.interactable)
        {
            enableButton(ButtonArr[3]);
            BtnNoAds.gameObject.SetActive(false);
        }
        else
        {
            disableButton(ButtonArr[3]);
            BtnNoAds.gameObject.SetActive(true);
        }
        // Repeating the price copy here lets prices that arrive after Start show the next time the
        // panel is enabled.
        if (IAPController.Instance.localizedPrice.Count > 0)
        {
            for (int i = 0; i < txtPrice.Length; i++)
            {
                txtPrice[i].text = IAPController.Instance.localizedPrice[i];
            }
        }

        UILabelName.text = Singleton<GameText>.Instance.TEXT_TITLE_MORE_DIAMONDS;
    }
    
    public void OnTouchSmallPackButton()
    {
        StartPositionEffect = txtDiamondGains[0].transform.position;
        Singleton<SoundController>.Instance.playButtonSound();
        // Every button stays locked until CompleteAction or enableAllButton is called.
        disableAllButton();
        IAPController.Instance.purchaseSmallDiamondPack();
    }

    public void OnTouchMediumPackButton()
    {
        StartPositionEffect = txtDiamondGains[1].transform.position;
        Singleton<SoundController>.Instance.playButtonSound();
        disableAllButton();
        IAPController.Instance.purchaseMediumDiamondPack();

    }

    public void OnTouchBigPackButton()
    {
        StartPositionEffect = txtDiamondGains[2].transform.position;
        Singleton<SoundController>.Instance.playButtonSound();
        disableAllButton();
        IAPController.Instance.purchaseBigDiamondPack();
    }

    public void OnTouchFreePackButton()
    {
        StartPositionEffect = txtDiamondGains[3].transform.position;
        Singleton<AdsManager>.Instance.ShowRewardedVideoAds(AdsId.moreDiamonds, () =>
        {
            Singleton<AnalyticManager>.Instance.SetRewardAdsPlayEvent("FREE_DIAMONDS");
            // Adds the flat free-pack amount and saves at once; the HUD is refreshed only in the
            // simulation scene or State_Game.
            PlayerData.Current.diamond += GameModel.Instance.diamondIAPList[3];
            PlayerData.Save();

            if (GameUtils.IsInSimulationScene())
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
            }
            else if (SceneManager.GetActiveScene().name == "State_Game")
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
            }
            CompleteAction();
            ShowDiamondFlyEffect();
        }, 
        () =>
        {
            // Both alert callbacks are CompleteAction, so closing the alert unlocks the buttons.
            AppManager.ShowAlert(
                            Singleton<GameText>.Instance.TEXT_REWARD_FAILED_TITLE,
                            Singleton<GameText>.Instance.TEXT_REWARD_FAILED_DESC,
                            CompleteAction,
                            CompleteAction);

        });
    }

    public void OnTouchNoAds()
    {
        DialogNoAds.InitNoAds();
    }

    private void InstantiateDiamondEffect(Vector3 positionStart)
    {
        // Spawns one pooled diamond within 2 units of positionStart and aims it at the scene's
        // diamond counter, or at the world origin outside the simulation scene and State_Game.
        var obj = Singleton<GlobalObjectPool>.Instance.getFromPool(GlobalObjectPool.objectsIndex.diamondFly, true);

        obj.transform.position = positionStart + Random.insideUnitSphere * 2;
        FlyToTargetBehaviour behav = obj.GetComponent<FlyToTargetBehaviour>();
        var endPos = Vector3.zero;

        if (GameUtils.IsInSimulationScene())
        {
            endPos = MonoSingleton<SimulationInstanceBehaviour>.Instance.DiamondChild.position;
        }
        else if (SceneManager.GetActiveScene().name == "State_Game")
        {
            endPos = MonoSingleton<GameInstanceBehaviour>.Instance.diamondTransform.position;
        }
        behav.SetFlyTo(endPos);
        behav.SortLayer();
    }

    public void CompleteAction()
    {
        enableAllButton();
    }

    public void OnDestroy()
    {
        Instance = null;
    }

    private IEnumerator GetDiamondSuccessEffect(Vector3 positionStart)
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.1f);
            InstantiateDiamondEffect(positionStart);
        }
    }

    public void ShowDiamondFlyEffect()
    {
        // StartPositionEffect is a Vector3 passed by value, so a later tap does not move a burst
        // already running; AppManager owns the coroutine so it outlives this panel.
        MonoSingleton<AppManager>.Instance.StartCoroutine(GetDiamondSuccessEffect(StartPositionEffect));
    }
}
