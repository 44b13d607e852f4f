/*
 * Power-up button for the cat paw, and the base that the gallop and angel buttons extend. A tap
 * runs ChooseBehaviour, which toggles between choose and cancel. With stock left, choose slides
 * the button to the description spot, dims the board and registers the button with PowerUpManager
 * as selected; with no stock it opens the shop instead. Activate later receives the tapped board
 * object and spends one charge. Movement runs as a coroutine that accelerates toward a target and
 * calls back on arrival.
 */
using UnityEngine;
using System.Collections;

public class BreakPiece : APowerUp
{
    private Coroutine alertCoroutine;

    public TextMesh txtNum;
    public override void Init(Vector3 descpos, int index)
    {
        Init();
        mIsSelected = false;
        mDescPosition = descpos;
        mDescription = Singleton<GameText>.Instance.POWER_UP_DESC_CAT_PAW;
        mIndex = index;
        // Home position that cancel and reset return the button to.
        mOriginalPosition = transform.localPosition;
        UpdateQuantity(PlayerData.Current.powerupbreak);
    }

    public void UpdateQuantity(int quantity)
    {
        txtNum.text = quantity.ToString();
    }
    public override void Activate(BoardObject boardObj)
    {
        // The first-ever use marks the match-three tutorial finished and stores the flag; the
        // tutorial analytics event fires only if the game has loaded fewer than three times.
        if (PlayerPrefs.GetInt("HAS_USE_CAT_PAW", 0) == 0)
        {
            GameInstanceBehaviour.Instance.isFinishTutorialMatchThree = true;
            PlayerPrefs.SetInt("HAS_USE_CAT_PAW", 1);
            if (PlayerData.Current.timesLoadMatchThreeGame < 3) {
                AnalyticManager.Instance.SetTutorialEvent("_NOCATPAWTUT");
            }
        }

        GameInstanceBehaviour.Instance.inGameAnalyticsData.CatPawUsed++;
        AnalyticManager.Instance.SetCatPawUseEvent(GameModel.Instance.mapId);
        BoardBehaviours.Instance.createPowerUpBreak(boardObj);
        // Each use decrements the stock, redisplays it and saves, in that order.
        PlayerData.Current.powerupbreak--;
        UpdateQuantity(PlayerData.Current.powerupbreak);
        PlayerData.Save();

    }
    public override void ChooseBehaviour()
    {
        // Touch on this button is turned off here and turned back on only by the move callbacks or
        // the shop callback.
        disableTouch();

        if (PlayerPrefs.GetInt("HAS_USE_CAT_PAW", 0) == 0)
        {
            GameInstanceBehaviour.Instance.isFinishTutorialMatchThree = true;
        }

        BoardBehaviours.Instance.startRelease();
        // Stops any running alert cycle so the alert animation does not play over the selection.
        PowerUpManager.Instance.stopAlertCoroutine();
        if (!mIsSelected)
        {
            this.choose();
        }
        else
        {
            this.cancel();

        }

    }

    /// <summary>
    /// OnChoosePowerUpSuccess handles the empty-stock shop path, and OnChoosePowerUpFail handles
    /// the in-stock selection path.
    /// </summary>
    protected virtual void choose()
    {
        BoardBehaviours.Instance.disableBoardTouch();
        if (PlayerData.Current.powerupbreak <= 0)
        {
            GameInstanceBehaviour.Instance.OpenShop(OpenShopTo.Match3CatPaw, () => 
            { 
				GameInstanceBehaviour.Instance.black.turnOff();
				GameInstanceBehaviour.Instance.resourceHUD.SetActive(false);
				PowerUpManager.Instance.enableTouchPowerUp();
                BoardBehaviours.Instance.enableBoardTouch();
            });
            this.OnChoosePowerUpSuccess(PowerUp.CatPow);
        }
        else
        {
            this.OnChoosePowerUpFail(PowerUp.CatPow);
        }

        // The button is selected only while stock is positive, so the next tap cancels instead of
        // reopening the shop.
        if (PlayerData.Current.powerupbreak > 0)
        {
            mIsSelected = true;
        }
    }

    protected void OnChoosePowerUpSuccess(PowerUp powerup)
    {
        GameInstanceBehaviour.Instance.black.turnOn();
        GameInstanceBehaviour.Instance.resourceHUD.SetActive(true);
        PowerUpManager.Instance.disableTouchPowerUp();
    }
    protected void OnChoosePowerUpFail(PowerUp powerup)
    {
        // Hides the other power-ups and dims the board before sliding. On arrival it registers the
        // selection, which shows the description, then plays this power-up's animation and
        // restores touch.
        PowerUpManager.Instance.disableAllPowerUpExceptIndex(mIndex);
        PowerUpManager.Instance.turnOnBlack();
        mDestination = mDescPosition;
        StartCoroutine(MoveToDestination(() =>
        {
            PowerUpManager.Instance.setPowerUpSelect(mIndex);
            if (powerup == PowerUp.CatPow)
            {
                setAnim("animation_break_item", true);
            }
            else if (powerup == PowerUp.CatRun)
            {
                setAnim("animation_clear_item", true);
            }
            else if (powerup == PowerUp.CatAngel)
            {
                setAnim("animation_destroy_item", true);
            }
            enableTouch();
            BoardBehaviours.Instance.enableBoardTouch();
        }));
    }

    public void cancel()
    {
        PowerUpManager.Instance.hideDesc();
        mDestination = mOriginalPosition;
        StartCoroutine(MoveToDestination(() =>
        {
            PowerUpManager.Instance.cancelPowerUpSelect();
            PowerUpManager.Instance.enableAllPowerUp();
            PowerUpManager.Instance.startTrackAlert();
            setAnim("idle", true);
            enableTouch();
            PowerUpManager.Instance.turnOffBlack();
            BoardBehaviours.Instance.enableBoardTouch();
        }));
        // Cleared at once, before the slide back finishes.
        mIsSelected = false;

    }

    protected override IEnumerator MoveToDestination(System.Action action)
    {
        // The exact comparison still ends the loop, because Vector3.MoveTowards lands exactly on
        // the target once it is within one step.
        while (transform.localPosition != mDestination)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestination, speed * Time.smoothDeltaTime);
            this.speedUp();
            yield return null;
        }
        // Resetting speed makes the next move start from rest and accelerate again.
        speed = 0;
        action.Invoke();
    }

    public override void speedUp()
    {
        // Adds acceleration each frame until max is reached. One step may overshoot: 19 plus 2
        // gives 21, and the next call clamps it to 20.
        if (speed < max)
        {
            speed += acceleration * Time.smoothDeltaTime;
        }
        else
        {
            speed = max;
        }
    }

    /// <summary>
    /// Snaps back to home and idle without the slide, and clears the selection.
    /// </summary>
    public override void reset()
    {
        mIsSelected = false;
        resetAnimation();
        setAnim("idle", true);
        transform.localPosition = mOriginalPosition;
    }
    public override void alert()
    {
        setAnim("animation_break_item", true);
    }
}
