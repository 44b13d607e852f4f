/*
 * Offers the player a mission refresh, paid with diamonds or by watching a rewarded video. Init
 * fills the texts by child-index paths, shows the diamond cost, and enables the video button only
 * if its ad is ready. Each outcome passes through closeDialog, which animates the dialog out,
 * destroys it, restores the UI, and then runs an optional follow-up. Every path logs a
 * reload-mission analytics event tagged with source. A lack of diamonds leads to a yes/no prompt
 * that can open the diamond shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogMoreMissionBehaviour : Dialog
{
    [Header("UI")]
    public Text txtPrice;

    public Button buttonRewardAds;

    /// <summary>
    /// Invoked only from the close button, not after a purchase or a video.
    /// </summary>
    public System.Action onClose;

    [HideInInspector]
    public string source = "MANUAL";

    protected override void Init()
    {
        base.Init();
        Text title = AppManager.SafeGetChildComponent<Text>(transform, 1);
        title.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(title, Singleton<GameText>.Instance.TEXT_PREFAB_MORE_MISSION_TITLE);

        // Child 3 holds the reward panel, and the index paths below are tied to that prefab
        // hierarchy.
        Transform rewardTransform = transform.GetChild(3);
        Text tempText = AppManager.SafeGetChildComponent<Text>(rewardTransform, 0, 2, 1);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_DIALOG_FREE);
        tempText = AppManager.SafeGetChildComponent<Text>(rewardTransform, 0, 1);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_PREFAB_MORE_MISSION_CONTENT_1);
        tempText = AppManager.SafeGetChildComponent<Text>(rewardTransform, 1, 1);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_PREFAB_MORE_MISSION_CONTENT_2);

        txtPrice.text = GameModel.Instance.PURCHASE_MORE_MISSION_DIAMOND_COST.ToString();
        txtPrice.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);

        // Ad readiness is checked once here and not rechecked while the dialog stays open.
        buttonRewardAds.interactable = Singleton<AdsManager>.Instance.GetIsReady(AdsId.moreCatAngel);
        source = "MANUAL";
    }

    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        // onClose and the CANCEL event fire right away, before the hide animation finishes.
        closeDialog();
        if (onClose != null) onClose();
        Singleton<AnalyticManager>.Instance.SetReloadMissionEvent("CANCEL", source);
    }

    /// <summary>
    /// The callback runs after showUI(true), so a callback that calls hideUI, as the video
    /// handlers' callbacks do, overrides that restore.
    /// </summary>
    private void closeDialog(System.Action callback = null)
    {
        this.hideWithAction(() =>
        {
            this.destroy();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            if (callback != null)
            {
                callback();
                // Clearing the captured variable stops the callback from running a second time if
                // this lambda is invoked again.
                callback = null;
            }
        });
    }

    public void OnBuyClick()
    {
        Singleton<SoundController>.Instance.playButtonSound();

        var diamondCost = GameModel.Instance.PURCHASE_MORE_MISSION_DIAMOND_COST;
        if (PlayerData.Current.diamond >= diamondCost)
        {
            OnPurchaseSuccess(diamondCost);
        }
        else
        {
            OnPurchaseFail();
        }
    }

    public void OnWatchVideoClick()
    {
        Singleton<SoundController>.Instance.playButtonSound();

        // The first delegate handles a granted reward and the second a failed one. Both close the
        // dialog, hide the UI and show an alert whose buttons restore the UI.
        Singleton<AdsManager>.Instance.ShowRewardedVideoAds(AdsId.moreCatAngel, delegate()
        {
            Singleton<AnalyticManager>.Instance.SetReloadMissionEvent("VIDEOS_ADS", source);
            Singleton<AnalyticManager>.Instance.SetRewardAdsPlayEvent("RECHARGE_MISSION");
            closeDialog(delegate ()
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
                AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_REWARD_TITLE,
                                    Singleton<GameText>.Instance.TEXT_REWARD_MISSION_DESC, delegate
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                }, delegate { MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true); });
            });
        }, delegate ()
        {
            closeDialog(delegate ()
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
                AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_REWARD_FAILED_TITLE, Singleton<GameText>.Instance.TEXT_REWARD_FAILED_DESC, delegate
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                }, delegate { MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true); });
            });
        });
    }

    /// <summary>
    /// Example: a balance of 100 with a cost of 30 leaves 70, which is the value logged. The
    /// mission refresh runs through refreshFullMode and refreshBus before the dialog closes and the
    /// data is saved.
    /// </summary>
    private void OnPurchaseSuccess(int diamondCost)
    {
        PlayerData.Current.diamond -= diamondCost;
        Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(diamondCost, PlayerData.Current.diamond, "RECHARGE_MISSION", "NONE", "NONE");
        MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond(true);
        GameModel.Instance.refreshFullMode();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.refreshBus();
        closeDialog();
        PlayerData.Save();
        Singleton<AnalyticManager>.Instance.SetReloadMissionEvent("DIAMOND", source);
    }

    /// <summary>
    /// The first callback opens the diamond shop and tags the IAP source "RECHARGE_MISSION". The
    /// other two only restore the UI. The Yes and No labels are passed last.
    /// </summary>
    private void OnPurchaseFail()
    {
        hideWithAction(() =>
        {
            destroy();
            AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE,
                                Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC,
                                delegate()
            {
                AppManager.ShowDialog("prefabs/simulation/DialogDiamondShop");
                IAPController.SetIAPSource("RECHARGE_MISSION", "NONE");
            }, delegate ()
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            }, delegate ()
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            },
            Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_DIALOG_NO);
        });
    }
}
