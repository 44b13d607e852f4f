/*
 * Confirmation dialog that shows either a diamond price or a no-ads notice, then runs the stored
 * callback for the button the player presses. Each Init variant stores the accept and close
 * actions, fills the texts and makes itself AppManager's active dialog. When disabled, it hands
 * that role back to ShopManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogMoreCoin : Dialog
{
    private Action AcceptAction;
    private Action CloseAction;
    [Header("UI")]
    public Text UITitle;
    public Text UIDescription;
    public Text UIPrice;

    public void Init(int DiamondCost, string packname, System.Action AcceptAction = null, System.Action CloseAction = null)
    {
        gameObject.SetActive(true);
        this.AcceptAction = AcceptAction;
        this.CloseAction = CloseAction;
        // The pack name fills format slot 0 and the diamond cost fills slot 1.
        UIDescription.text = string.Format(Singleton<GameText>.Instance.BUY_CONFIRM_DESC_DIAMONDS, packname, DiamondCost);
        UITitle.text = Singleton<GameText>.Instance.TEXT_DIALOG_EXIT_TITLE;
        UIPrice.text = DiamondCost.ToString();

        AppManager.mCurrentActiveDialog = this;
    }

    public void InitNoAds(System.Action AcceptAction = null, System.Action CloseAction = null)
    {
        this.AcceptAction = AcceptAction;
        this.CloseAction = CloseAction;
        UIDescription.text = Singleton<GameText>.Instance.TEXT_ADS_NOT_AVAILABLE_DESC;
        UITitle.text = Singleton<GameText>.Instance.TEXT_ADS_NOT_AVAILABLE_TITLE;
        UIPrice.text = Singleton<GameText>.Instance.TEXT_DIALOG_OK;
        gameObject.SetActive(true);
        AppManager.mCurrentActiveDialog = this;
    }
    public void Accept()
    {
        // Each action runs at most once per Init, because it is cleared after the call.
        if (null != AcceptAction)
        {
            AcceptAction();
            AcceptAction = null;
        }
        gameObject.SetActive(false);
    }
    public void Close()
    {
        if (null != CloseAction)
        {
            CloseAction();
            CloseAction = null;
        }
        gameObject.SetActive(false);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        AppManager.mCurrentActiveDialog = ShopManager.Instance;
    }
    /// <summary>
    /// The back key goes through Close, so CloseAction runs just as it does for the close button.
    /// </summary>
    public override void OnTouchBackKey()
    {
        base.OnTouchBackKey();
        Close();
    }
}
