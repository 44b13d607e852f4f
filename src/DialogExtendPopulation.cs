/*
 * Offers to raise the current garden's capacity by one for a fixed diamond price. Buying with
 * enough diamonds takes the diamonds at once and raises the capacity after the hide animation.
 * Without enough diamonds, the dialog closes into a yes/no prompt: "yes" opens the diamond shop,
 * whose end action reopens this dialog, and "no" or closing the prompt reopens it directly.
 * "Later" runs the caller's end action once, or else restores the simulation UI.
 */
using UnityEngine.UI;

public class DialogExtendPopulation : Dialog
{
    /// <summary>
    /// Diamonds charged per purchase; the same value is reported to analytics.
    /// </summary>
    private const int PRICE = 80;

    #region implemented abstract members of Dialog

    protected override void Init()
    {
        base.Init();
        // Relies on the prefab layout: title under child 1's child 0, description at child 2,
        // "later" label under child 4's child 0.
        Text txtTitle = AppManager.SafeGetChildComponent<Text>(transform, 1,0);
        txtTitle.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText (txtTitle, Singleton<GameText>.Instance.TEXT_PREFAB_EXTEND_POPULATION_TITLE);

        Text txtDesc = AppManager.SafeGetChildComponent<Text>(transform, 2);
        txtDesc.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText (txtDesc, Singleton<GameText>.Instance.TEXT_PREFAB_EXTEND_POPULATION_DESC);

        Text txtLater = AppManager.SafeGetChildComponent<Text>(transform, 4,0);
        txtLater.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText (txtLater, Singleton<GameText>.Instance.TEXT_PREFAB_EXTEND_POPULATION_LATER);
    }

    #endregion

    public void OnLaterButtonClick()
    {
        hideWithAction(()=>
            {
                destroy();
                // The caller's end action replaces the default UI restore and is cleared after use
                // so that it runs only once.
                if(mEndAction!= null)
                {
                    mEndAction();
                    mEndAction = null;
                }
                else
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.hideBotUI(false, true);
                }
            });
    }

    public void OnBuyButtonClick()
    {
        // An exact balance is enough: 80 diamonds leaves 0.
        if (PlayerData.Current.diamond >= PRICE)
        {
            // Log using diamond for analytic
            string returnGardenId = GameUtils.GetGardenName(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID);
            PlayerData.Current.diamond -= PRICE;
            // Analytics is called after the deduction, so it reports the remaining balance: 100
            // diamonds is logged as 80 spent with 20 left.
            Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(PRICE, PlayerData.Current.diamond, "EXTEND_GARDEN", returnGardenId, "NONE");

            MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond(true);
            // The diamonds are already gone at this point. The capacity only rises in
            // OnBuySuccess, after the hide completes.
            hideWithAction(()=>
                {
                    destroy();
                    OnBuySuccess();
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.hideBotUI(false, true);
                });
        }
        else
        {
            hideWithAction(()=>
                {
                    destroy();
                    AppManager.ShowYesNoSmall(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, 
                        Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, 
                        ()=>
                        {
                            // The shop's end action reopens this dialog and hides the UI, so the
                            // player returns here after buying diamonds.
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, ()=>
                                {
                                    AppManager.ShowDialog<DialogExtendPopulation>("prefabs/simulation/DialogExtendPopulation");
                                    MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);   
                                }, null);
                            // Tags the purchase source as "EXTEND_GARDEN". The diamond shop's
                            // close compares the source with "PURCHASE_OFFER" to decide whether to
                            // restore the simulation UI.
                            IAPController.SetIAPSource("EXTEND_GARDEN", "NONE");
                        }, ()=>
                        {
                            AppManager.ShowDialog<DialogExtendPopulation>("prefabs/simulation/DialogExtendPopulation");
                        }, 
                        ()=>
                        {
                            AppManager.ShowDialog<DialogExtendPopulation>("prefabs/simulation/DialogExtendPopulation");
                        }, string.Empty, string.Empty);
                });
        }
    }

    private void OnBuySuccess()
    {
        // Each successful purchase adds exactly one to the current garden's capacity, then logs
        // the garden's name.
        MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.Capacity++;
        string returnGardenId = GameUtils.GetGardenName(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID);
        Singleton<AnalyticManager>.Instance.SetExtendGardenEvent(returnGardenId);
    }
}
