/*
 * Offers more inventory storage for diamonds. OK buys five slots at a price that grows with each
 * earlier upgrade, and a second option buys unlimited storage at a price taken from GameModel. A
 * purchase charges the diamonds, updates PlayerData, logs analytics, saves and refreshes the scene
 * UI before closing. With too few diamonds the dialog closes and a yes/no prompt offers the
 * diamond shop, carrying the end action along. endStorageOffer and the five-slot purchase clear
 * the static Instance after destroying the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogStorageOffer : StaticDialog<DialogStorageOffer>
{
    /// <summary>
    /// Number of slots added by one OK purchase.
    /// </summary>
    public const int PURCHASE_SLOT_INVENTORY_NUMBER = 5;

    public Text price;

    protected override void Init()
    {
        base.Init();

        Text tempText;
        Transform transform1 = transform.GetChild(0);
        tempText = AppManager.SafeGetChildComponent<Text>(transform1, 1, 0);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_PREFAB_STORAGE_OFFER_TITLE);

        tempText = AppManager.SafeGetChildComponent<Text>(transform1, 2);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_PREFAB_STORAGE_OFFER_DESC);

        //Not now text
        tempText = AppManager.SafeGetChildComponent<Text>(transform1, 4, 0);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW);

        //Ok text
        tempText = AppManager.SafeGetChildComponent<Text>(transform1, 5, 0);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_DIALOG_OK);

        Transform transform2 = transform.GetChild(1);
        tempText = AppManager.SafeGetChildComponent<Text>(transform2, 1);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_PREFAB_STORAGE_OFFER_UNLIMIT_TITLE);

        tempText = AppManager.SafeGetChildComponent<Text>(transform2, 2);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_PREFAB_STORAGE_OFFER_UNLIMIT_DESC);

        // The price is shown once at Init, computed from the upgrade count at that moment.
        price.text = DiamondCostToBuy5Slot.ToString();
    }

    public void endStorageOffer()
    {
        // Runs after the hide animation: the dialog is destroyed, then the caller's end action
        // runs or the simulation UI is shown, and finally the static Instance is cleared.
        hideWithAction(() => {
            destroy();
            if (mEndAction != null)
            {
                mEndAction();
            }
            else
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
            }
            Instance = null;
        });
    }

    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        endStorageOffer();
    }
    public void OnTouchNotNow()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        endStorageOffer();
    }

    /// <summary>
    /// 20 diamonds for the first purchase, plus 10 per earlier upgrade: 0 upgrades costs 20, 1
    /// costs 30, 3 costs 50. The zero branch gives the same 20 as the formula.
    /// </summary>
    private int DiamondCostToBuy5Slot
    {
        get
        {
            if (PlayerData.Current.numOfUpgradeStorage == 0)
            {
                return 20;
            }
            else
            {
                return PlayerData.Current.numOfUpgradeStorage * 10 + 20;
            }
        }
    }

    public void OnTouchOk()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        // Read once, so the balance check and the charge use the same price.
        int diamondCost = DiamondCostToBuy5Slot;
        // A balance equal to the cost is enough.
        if (PlayerData.Current.diamond >= diamondCost)
        {
            OnPurchaseSlotInventorySuccess(diamondCost, PURCHASE_SLOT_INVENTORY_NUMBER);
        }
        else
        {
            OnPurchaseFail();
        }
    }

    public void OnTouchUnlimit()
    {
        Singleton<SoundController>.Instance.playButtonSound();

        int diamondCost = GameModel.Instance.PURCHASE_UNLIMITED_STORAGE_DIAMOND_COST;
        if (PlayerData.Current.diamond >= diamondCost)
        {
            OnPurchaseUnlimitedSuccess(diamondCost);
        }
        else
        {
            OnPurchaseFail();
        }
    }

    private void OnPurchaseSlotInventorySuccess(int diamondCost, int capacity)
    {
        PlayerData.Current.diamond -= diamondCost;
        PlayerData.Current.capacity += capacity;
        // The upgrade count rises with the purchase, so the next offer is priced 10 diamonds
        // higher.
        PlayerData.Current.numOfUpgradeStorage += 1;

        Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(diamondCost
            , PlayerData.Current.diamond
            , "EXTEND_INVENTORY"
            , "NONE"
            , "NONE");

        // Saved before the UI is refreshed and the dialog closes.
        PlayerData.Save();

        // Update gameinstance UI
        MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond();
        // The inventory panel takes up the new maximum capacity.
        PanelItemBehaviour.Instance.updateMaxNum();

        hideWithAction(() => {
            destroy();
            if (mEndAction != null)
            {
                mEndAction();
            }
            else if (GameUtils.IsInSimulationScene())
            {
                // With no end action and outside the simulation scene, nothing is reopened.
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
            }
            Instance = null;
        });
    }

    private void OnPurchaseFail()
    {

        hideWithAction(() => {
            // The end action is copied before destroy, so the prompt's callbacks can still run it
            // after this dialog is gone.
            System.Action temp = mEndAction;
            destroy();
            // Yes opens the diamond shop with the saved end action; the other two callbacks both
            // fall back through OnAnswerNoWhenAskedToOpenDiamondShop.
            AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE
                , Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC
                , () => {
                    AppManager.ShowDialog("prefabs/simulation/DialogDiamondShop", null, temp); 
                    IAPController.SetIAPSource("EXTEND_GARDEN", "NONE");
                }
                , () => {
                    OnAnswerNoWhenAskedToOpenDiamondShop(temp);
                }
                , () => {
                    OnAnswerNoWhenAskedToOpenDiamondShop(temp);
                }
                , Singleton<GameText>.Instance.TEXT_DIALOG_YES
                , Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW);
        });
    }

    private void OnPurchaseUnlimitedSuccess(int diamondCost)
    {
        PlayerData.Current.diamond -= diamondCost;
        // Unlimited storage is a single flag; the capacity and the upgrade count are left
        // unchanged.
        PlayerData.Current.HavePurchasedUnlimitStorage = true;

        Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(diamondCost, PlayerData.Current.diamond, "UNLIMITED_INVENTORY", "NONE", "NONE");

        PlayerData.Save();

        // The inventory and diamond UI are refreshed only in the simulation scene.
        if (GameUtils.IsInSimulationScene())
        {
            PanelItemBehaviour.Instance.updateCurrentNumOfItemText();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond();
        }

        // Closing goes through endStorageOffer, which also clears Instance.
        endStorageOffer();
    }

    /// <summary>
    /// Runs the saved end action if there was one; otherwise it shows the simulation UI again.
    /// </summary>
    private void OnAnswerNoWhenAskedToOpenDiamondShop(System.Action ac)
    {
        if (ac != null)
        {
            ac();
        }
        else
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
        }
    }
}
