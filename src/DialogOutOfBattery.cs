/*
 * Blocks play while the battery is empty. It counts down to the recharge and offers a full battery
 * for diamonds. Show hides the simulation UI and starts two coroutines that share mTimeLeft and
 * UpdateTime. CountTime lowers the time every frame and closes the dialog at zero. UpdateText
 * redraws the minutes and seconds every 0.3 seconds while UpdateTime is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogOutOfBattery : Dialog
{
    public Text txtMin;
    public Text txtSec;

    /// <summary>
    /// Seconds left before the recharge, as a float so per-frame deltas can be subtracted.
    /// </summary>
    private float mTimeLeft;
    /// <summary>
    /// Set true by CountTime and cleared at zero; UpdateText's loop ends when it turns false.
    /// </summary>
    private bool UpdateTime = false;

    protected override void Init()
    {
        base.Init();
        Text titleText = AppManager.SafeGetChildComponent<Text>(transform, 1, 0);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_PREFAB_OUT_OF_BATTERY_TITLE);

        titleText = AppManager.SafeGetChildComponent<Text>(transform, 3);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_PREFAB_OUT_OF_BATTERY_DESC1);

        titleText = AppManager.SafeGetChildComponent<Text>(transform, 5);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_PREFAB_OUT_OF_BATTERY_DESC2);
    }
    public void Show(int timeleft)
    {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
        enable();
        mTimeLeft = timeleft;
        // CountTime must start first. It sets UpdateTime before its first yield, and if UpdateText
        // started first it would see false and exit without ever drawing the time.
        StartCoroutine(CountTime());
        StartCoroutine(UpdateText());
    }
    public void OnTouchBuyButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();

        // The price comes from GameModel rather than a constant here.
        int moneyBat = GameModel.Instance.PURCHASE_MORE_BATTERY_DIAMOND_COST;

        if (PlayerData.Current.diamond >= moneyBat)
        {
            OnPurchaseSuccess(moneyBat);
        }
        else
        {
            OnPurchaseFail();
        }
    }
    public override void OnTouchCloseButton()
    {
        hideWithAction(delegate ()
        {
            destroy();

            if (mEndAction != null)
            {
                mEndAction();
            }
            else
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            }
        });
    }
    /// <summary>
    /// Deducts the diamonds and fills the battery to BATTERY_MAX. It then refreshes the diamond and
    /// battery displays and closes through the normal close path before saving the player data.
    /// </summary>
    private void OnPurchaseSuccess(int diamondCost)
    {
        PlayerData.Current.diamond -= diamondCost;
        PlayerData.Current.battery = CameraBehaviour.BATTERY_MAX;

        MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond(true);

        MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateBatteryUI();
        OnTouchCloseButton();

        PlayerData.Save();
    }
    /// <summary>
    /// This dialog is destroyed before the popup, so every answer only restores the simulation UI.
    /// After a shop visit the player has to reopen the battery offer.
    /// </summary>
    private void OnPurchaseFail()
    {
        hideWithAction(delegate ()
        {
            destroy();
            AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, delegate ()
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, delegate
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                });

                IAPController.SetIAPSource("BATTERY", "NONE");
            }, delegate //press cancel button
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            }, delegate //don't have cancel button
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            }, string.Empty, string.Empty, 0, "overlay");
        });
    }
    private void updateTextTime(string min, string sec)
    {
        txtMin.text = min;
        txtSec.text = sec;
    }
    IEnumerator CountTime()
    {
        UpdateTime = true;
        while (UpdateTime)
        {
            mTimeLeft -= Time.deltaTime;
            // Running out of time hands the truncated remainder to checkTimeRefreshBattery. For
            // example, -0.02 seconds becomes 0 and -1.3 becomes -1. The battery display is updated
            // after the dialog is destroyed.
            if (mTimeLeft <= 0)
            {
                UpdateTime = false;
                CameraBehaviour.checkTimeRefreshBattery((int)mTimeLeft);
                hideWithAction(delegate ()
                {
                    destroy();

                    MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateBatteryUI();
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                });
            }
            yield return null;
        }
    }
    IEnumerator UpdateText()
    {
        string min = string.Empty;
        string sec = string.Empty;
        while (UpdateTime)
        {
            // The time is truncated to whole seconds before formatting, so 75.6 seconds left shows
            // as 75 seconds.
            GameUtils.formatTimeMMSS(ref min, ref sec, (int)mTimeLeft);
            updateTextTime(min, sec);
            yield return new WaitForSeconds(0.3f);
        }
    }
}
