/*
 * Drives one garden card in the world-selection UI. It shows the title and whether the garden is
 * the current one, and for a locked garden it shows the coin price and the unlock conditions.
 * OnEnable, which Unity runs before Start, sets the price and two condition toggles for locked Sky
 * and WonderLand gardens. Start then wires the action button either to buying or to switching.
 * Buying spends coins, records the unlock and saves, then falls through to switching, which stores
 * the chosen garden type and loads the target scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GardenInfor : MonoBehaviour
{
    public Image UIGardenBoard;
    public Text UIGardenTitle;
    public Image UIGardenPrice;
    public Image UIGardenRule;
    public Text UIGardenValue;
    public Button UIGardenAction;
    public WorldType TypeGarden;
    public string ChangeToScene;

    [Header("Toggle")]
    public Toggle UIUlockCandy;
    public Toggle UIPriceEnough;
    public Transform CurrentPoint;
    public Transform Mask;

    int price;

    // Use this for initialization
    void Start()
    {
        // The current garden shows its marker and its button is disabled; since this runs after
        // OnEnable, it overrides the interactable value set there.
        if ((int)TypeGarden == PlayerData.Current.GardenTypeId)
        {
            CurrentPoint.gameObject.SetActive(true);
            UIGardenAction.interactable = false;
        }

        // Earth counts as unlocked here; other worlds need their type id in GardernUnlock.
        if (TypeGarden != WorldType.Earth && PlayerData.Current.GardernUnlock.Contains((int)TypeGarden) == false)
        {
            UIGardenPrice.gameObject.SetActive(true);
            UIGardenRule.gameObject.SetActive(true);
            UIGardenAction.onClick.AddListener(DoBuyNewWay);
            Mask.gameObject.SetActive(true);
        }
        else
        {
            UIGardenAction.onClick.AddListener(DoChangeGarden);
            UIGardenRule.gameObject.SetActive(false);
            UIGardenPrice.gameObject.SetActive(false);
        }

        LocaliseGarden();
    }

    void OnEnable()
    {
        // Price and garden come from fixed slots: Sky uses index 4 and WonderLand index 7 of both
        // the cost table and the garden list. Other locked types leave garden null and skip the
        // rest.
        if (!PlayerData.Current.GardernUnlock.Contains((int)TypeGarden))
        {
            GardenInfo garden = null;
            switch (TypeGarden)
            {
                case WorldType.Sky:
                    price = DialogUnblockGardenBehaviour.COIN_COST[4];
                    garden = PlayerData.Current.gardens[4];
                    break;
                case WorldType.WonderLand:
                    price = DialogUnblockGardenBehaviour.COIN_COST[7];
                    garden = PlayerData.Current.gardens[7];
                    break;
            }
            if (garden != null)
            {
                if(garden.isUnblock)
                {
                    UIUlockCandy.isOn = true;
                }else{
                    UIUlockCandy.isOn = false;
                }

                if(PlayerData.Current.coin < price)
                {
                    UIPriceEnough.isOn = false;   
                }else{
                    UIPriceEnough.isOn = true;
                }

                // The button is enabled only when the garden is unblocked and the player has at
                // least the price; for example, 900 coins against a price of 1000 leaves it off.
                if(UIPriceEnough.isOn && UIUlockCandy.isOn){
                    UIGardenAction.interactable = true;
                }else{
                    UIGardenAction.interactable = false;
                }

                UIGardenValue.text = price +"";
            }
        }
    }

    void LocaliseGarden()
    {
        switch (TypeGarden)
        {
            case WorldType.Earth:
                UIGardenTitle.text = Singleton<GameText>.Instance.WORLD_EARTH;
                break;
            case WorldType.Sky:
                UIGardenTitle.text = Singleton<GameText>.Instance.WORLD_SKYLAND;
                break;
            case WorldType.WonderLand:
                UIGardenTitle.text = Singleton<GameText>.Instance.TEXT_WONDERLAND;
                break;
            default:
                UIGardenTitle.text = "Welcome!";
                break;
        }
    }

    #region  Processing func


    void DoBuyNewWay()
    {
        Singleton<SoundController>.Instance.playButtonSound();
		// Coins are checked again at click time instead of relying on the toggles set in OnEnable.
		if ( PlayerData.Current.coin >= price)
        {
            PlayerData.Current.coin -= price;
			// Removing any existing entry before adding avoids adding a second copy of the type
			// id.
			if(PlayerData.Current.GardernUnlock.Contains((int)TypeGarden))
				PlayerData.Current.GardernUnlock.Remove((int)TypeGarden);
			PlayerData.Current.GardernUnlock.Add((int)TypeGarden);
            // Saved before the analytics call and the unlock event; then DoChangeGarden moves the
            // player to the garden just bought.
            PlayerData.Save();
            switch (TypeGarden)
            {
                case WorldType.Sky:
                    Singleton<AnalyticManager>.Instance.SetCoinUseEvent(price, PlayerData.Current.coin, "WORLD_SKYLAND", "BUY_WORLD_SKY_LAND", "HEAVEN");
                    EventDispatcher.Instance.PostEvent(EventID.OnUnlockGadern, PlayerData.Current.gardens[4].mID);
                    break;
                case WorldType.WonderLand:
                    Singleton<AnalyticManager>.Instance.SetCoinUseEvent(price, PlayerData.Current.coin, "WORLD_WONDERLAND", "BUY_WORLD_WONDER_LAND", "WONDER_LAND");
                    EventDispatcher.Instance.PostEvent(EventID.OnUnlockGadern, PlayerData.Current.gardens[7].mID);
                    break;
            }
            DoChangeGarden();
        }
        else
        {
            WarningNotEnoughCoin();
        }
    }


    void DoChangeGarden()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        // The chosen type is stored in PlayerData before the scene load begins.
        PlayerData.Current.GardenTypeId = (int) TypeGarden;
		Singleton<NewLoadingScreenBehaviour>.Instance.LoadAndDestroyScene(ChangeToScene);
    }

    void WarningNotEnoughCoin()
    {
        // Closes the open dialog and shows a yes/no prompt. Yes opens the coin shop with a
        // callback that reopens the garden dialog, while the other two callbacks reopen the garden
        // dialog directly; each reopened dialog is given a callback that shows the simulation UI.
        AppManager.mCurrentActiveDialog.Hide();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
        AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_DESC,
                         () =>
                         {
                             MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Coin, () =>
                             {
                                 DialogGarden dg = AppManager.ShowDialog<DialogGarden>("prefabs/simulation/DialogGarden");
                                 dg.Show(null, () => { MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(); });
                             });
                         },
                          () =>
                          {
                              DialogGarden dg = AppManager.ShowDialog<DialogGarden>("prefabs/simulation/DialogGarden");
                              dg.Show(null, () => { MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(); });
                          },
                          () =>
                          {
                              DialogGarden dg = AppManager.ShowDialog<DialogGarden>("prefabs/simulation/DialogGarden");
                              dg.Show(null, () => { MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(); });
                          },
                          Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW);

    }
    #endregion
}
