/*
 * Cat angel power-up using BreakPiece's select, shop and cancel flow, with its own powerupdestroy
 * stock and destroy animation.
 */
using UnityEngine;

public class DestroySphere : BreakPiece
{
	public override void Init(Vector3 descpos, int index)
    {
        // Replaces the cat paw description and count set by base Init with the angel's.
        base.Init(descpos, index);
        mDescription = Singleton<GameText>.Instance.POWER_UP_DESC_CAT_ANGEL;
        UpdateQuantity(PlayerData.Current.powerupdestroy);
    }

    public override void Activate(BoardObject boardObj)
    {
        // Only a candy that is not held in an ice cube is accepted. Anything else returns without
        // counting, spending or saving a charge.
        CandyBehaviour candy = boardObj.GetComponent<CandyBehaviour>();
        if (candy != null && candy.iceCube == null)
        {
            GameInstanceBehaviour.Instance.inGameAnalyticsData.CatAngelUsed++;
            AnalyticManager.Instance.SetCatAngelUseEvent(GameModel.Instance.mapId);
            // The board call receives the candy component, while the other power-ups pass the
            // board object.
            BoardBehaviours.Instance.createPowerUpDestroy(candy);
            PlayerData.Current.powerupdestroy--;
            UpdateQuantity(PlayerData.Current.powerupdestroy);
            PlayerData.Save();
        }

    }

    protected override void choose()
    {
        BoardBehaviours.Instance.disableBoardTouch();
        if (PlayerData.Current.powerupdestroy <= 0)
        {
            GameInstanceBehaviour.Instance.OpenShop(OpenShopTo.Match3Angle, () =>
            {
                GameInstanceBehaviour.Instance.black.turnOff();
                GameInstanceBehaviour.Instance.resourceHUD.SetActive(false);
                PowerUpManager.Instance.enableTouchPowerUp();
                BoardBehaviours.Instance.enableBoardTouch();
            });
            this.OnChoosePowerUpSuccess(PowerUp.CatAngel);
        }
        else
        {
            this.OnChoosePowerUpFail(PowerUp.CatAngel);
        }

        // The button stays unselected when the angel stock is empty.
        if (PlayerData.Current.powerupdestroy > 0)
        {
            mIsSelected = true;
        }
    }
    public override void alert()
    {
        setAnim("animation_destroy_item", true);
    }
}
