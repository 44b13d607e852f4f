/*
 * Warns that there is no room for a new item and offers three ways out: remove an old item,
 * discard the current one, or upgrade inventory. Init sets five labels by child index. Show
 * records the position and may hide the discard button. Each choice passes mEndAction on to the
 * next step, either the donate box or the storage offer. Closing without a choice runs mEndAction,
 * or restores the simulation UI when there is none.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogNoSpaceBehaviour : Dialog
{
    /// <summary>
    /// Captured in Show and written back in OnTouchUpgradeInventory before the storage offer opens.
    /// </summary>
    private Vector3 OriginalPosition;
    protected override void Init()
    {
        base.Init();
        Text titleText = AppManager.SafeGetChildComponent<Text>(transform, 0, 1, 0);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_PREFAB_NO_SPACE_TITLE);

        titleText = AppManager.SafeGetChildComponent<Text>(transform, 1);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_PREFAB_NO_SPACE_DESC);

        titleText = AppManager.SafeGetChildComponent<Text>(transform, 2, 0);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_PREFAB_NO_SPACE_REMOVE_OLD);

        titleText = AppManager.SafeGetChildComponent<Text>(transform, 3, 0);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_PREFAB_NO_SPACE_REMOVE_CURRENT);

        titleText = AppManager.SafeGetChildComponent<Text>(transform, 4, 0);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_PREFAB_NO_SPACE_UPGRADE_INVENTORY);
    }
    public void Show(bool isShowRemoveCurrent = false)
    {
        OriginalPosition = transform.position;
        // The discard-current button (child 3, labelled in Init) is hidden by default; only
        // callers passing true keep it.
        if (!isShowRemoveCurrent)
        {
            Transform mRemoveCurrentGiftBut = transform.GetChild(3);
            if (mRemoveCurrentGiftBut != null)
                mRemoveCurrentGiftBut.gameObject.SetActive(false);
        }
    }
    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();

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
    public void OnTouchRemoveOld()
    {
        Singleton<SoundController>.Instance.playButtonSound();

        hideWithAction(delegate ()
        {
            destroy();
            // Handing mEndAction to the donate box lets the caller's follow-up run after that flow
            // instead of here.
            MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDonateBox(mEndAction);
        });
    }
    public void OnTouchRemoveCurrent()
    {
        Singleton<SoundController>.Instance.playButtonSound();

        // Discarding only acts when an UnboxReward instance exists. It removes the reward, resets
        // its saved prefs, re-enables the unbox screen and then checks for any remaining gifts, in
        // that order.
        hideWithAction(delegate ()
        {
            destroy();
            //remove object
            if (UnboxReward.Instance != null)
            {
                UnboxReward.Instance.RemoveCurrentReward();
                UnboxReward.Instance.ResetPlayerPrefsAfterReceiveReward();
                UnboxReward.Instance.enable();
                UnboxReward.Instance.checkRemainGifts();
            }
        });
    }
    /// <summary>
    /// Unlike the other choices, this skips the hide animation: it destroys at once, resets the
    /// position and opens the storage offer with the same mEndAction.
    /// </summary>
    public void OnTouchUpgradeInventory()
    {
        Singleton<SoundController>.Instance.playButtonSound();

        destroy();
        transform.position = OriginalPosition;
        AppManager.ShowDialog("prefabs/simulation/DialogStorageOffer", null, mEndAction);
    }
}
