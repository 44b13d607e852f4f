/*
 * Cat gallop power-up using BreakPiece's select, shop and cancel flow. It counts, spends and saves
 * the separate powerupclear stock, asks the board for a clear effect, and plays the clear
 * animation.
 */
using UnityEngine;

public class ClearRow : BreakPiece
{
    public override void Init(Vector3 descpos, int index)
    {
        // Base Init sets the cat paw description and count first; both are overwritten here.
        base.Init(descpos, index);
        mDescription = Singleton<GameText>.Instance.POWER_UP_DESC_CAT_GALLOP;
        UpdateQuantity(PlayerData.Current.powerupclear);
    }
    /// <summary>
    /// Overrides without calling the base, so no first-use tutorial flag is set on this path.
    /// </summary>
    public override void Activate(BoardObject boardObj)
    {
        GameInstanceBehaviour.Instance.inGameAnalyticsData.CatGallopUsed++;
        AnalyticManager.Instance.SetCatGallopUseEvent(GameModel.Instance.mapId);
        BoardBehaviours.Instance.createPowerUpClear(boardObj);
        PlayerData.Current.powerupclear--;
        UpdateQuantity(PlayerData.Current.powerupclear);
        PlayerData.Save();

    }

    protected override void choose()
    {
        BoardBehaviours.Instance.disableBoardTouch();
        if (PlayerData.Current.powerupclear <= 0)
        {
            GameInstanceBehaviour.Instance.OpenShop(OpenShopTo.Match3CatGallob, () =>
            {
                GameInstanceBehaviour.Instance.black.turnOff();
                GameInstanceBehaviour.Instance.resourceHUD.SetActive(false);
                PowerUpManager.Instance.enableTouchPowerUp();
                BoardBehaviours.Instance.enableBoardTouch();
            });
            this.OnChoosePowerUpSuccess(PowerUp.CatRun);
        }
        else
        {
            this.OnChoosePowerUpFail(PowerUp.CatRun);
        }

        // Selection depends on the gallop stock, not the cat paw stock.
        if (PlayerData.Current.powerupclear > 0)
        {
            mIsSelected = true;
        }

    }
    public override void alert()
    {
        setAnim("animation_clear_item", true);
    }
}
