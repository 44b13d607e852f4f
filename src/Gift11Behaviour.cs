/*
 * Makes a gift drop that, once freed, collects its reward and flies along a Bezier curve to
 * gift1Transform's position before destroying itself. free hands the board updates to
 * BoardGiftBehaviour, then catchOut sets up the path and switches to CATCHOUT. The extended
 * InitAction maps CATCHOUT to updateCatchOutState. switchState picks gift clips with matching
 * skins, using a first-landing clip once per InitGen.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class Gift11Behaviour : DropBehaviour
{
    private CurvePath curvePath;
    private float timeCount;

    /// <summary>
    /// Set by InitGen and cleared by the first LANDING, so only the first landing after generation
    /// uses the _landing_first clip and skin.
    /// </summary>
    private bool isFirstLanding;

    protected override void free()
    {
        // The cast throws InvalidCastException unless the board instance is a BoardGiftBehaviour.
        BoardGiftBehaviour boardGiftBehaviour = (BoardGiftBehaviour)BoardInstance;
        boardGiftBehaviour.collectReward(mID);
        boardGiftBehaviour.setObjectInList(null, mCol, mRow);
        boardGiftBehaviour.removeGiftFromList(this);
        MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();

        // Unlike the base free, the object is not destroyed here; updateCatchOutState destroys it
        // when the flight ends.
        catchOut(MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.position);
    }
    protected override void switchState(State newstate)
    {
        // Each clip comes with a skin named from currentSkin plus a suffix, and resetAnimation
        // runs after them rather than before as in the base. FLYING, CROSS, SWAP and CATCHOUT
        // leave the animation as it is.
        switch (newstate)
        {
            case State.GEN:
                setAnim("gift_fall", true, 0);
                setSkin(currentSkin + "_fall", false);
                resetAnimation(true);
                break;
            case State.NORMAL:
                setAnim("gift_idle", true, 0);
                setSkin(currentSkin + "_idle", false);
                resetAnimation(true);
                break;
            case State.MOVEDOWN:
                setAnim("gift_fall", true, 0);
                setSkin(currentSkin + "_fall", false);
                resetAnimation(true);
                break;
            case State.LANDING:
                if (isFirstLanding)
                {
                    setAnim("gift_landing_first", false, 0);
                    setSkin(currentSkin + "_landing_first", false);
                    isFirstLanding = false;
                }
                else
                {
                    setAnim("gift_landing", false, 0);
                    setSkin(currentSkin + "_landing", false);
                }
                resetAnimation(true);
                break;
        }
        state = newstate;
    }


    #region Important Function
    private void catchOut(Vector3 des)
    {
        Singleton<SoundController>.Instance.playSound(27);
        BoardGiftBehaviour boardGiftBehaviour = (BoardGiftBehaviour)BoardInstance;
        boardGiftBehaviour.giftCatchOutList.Add(this.gameObject);
        // Puts the gift at sort order 102, one above the 101 given to its trail in Init.
        changeSortingOrder(102);
        curvePath = new CurvePath();
        curvePath.setPoint(transform.position, des);
        timeCount = 0;
        switchState(State.CATCHOUT);
    }
    #endregion
    protected override void InitAction()
    {
        Array arr = Enum.GetValues(typeof(State));
        actions = new Action[arr.Length];
        foreach (State state in arr)
        {
            switch (state)
            {
                case State.FLYING:
                    actions[(int)state] = updateFlyingState;
                    break;
                case State.GEN:
                    actions[(int)state] = updateGenState;
                    break;
                case State.NORMAL:
                    actions[(int)state] = updateNormalState;
                    break;
                case State.MOVEDOWN:
                    actions[(int)state] = updateMoveDownState;
                    break;
                case State.LANDING:
                    actions[(int)state] = updateLandingState;
                    break;
                case State.CROSS:
                    actions[(int)state] = updateCrossState;
                    break;
                case State.SWAP:
                    actions[(int)state] = updateSwapState;
                    break;
                // CATCHOUT is the only state added to the base mapping; DISCONNECT still has no
                // update.
                case State.CATCHOUT:
                    actions[(int)state] = updateCatchOutState;
                    break;
            }
        }
    }

    protected override void Init(int id, int col, int row, string skin)
    {
        // The trail renderer is configured once, on the candy layer with the first material of
        // giftMaterialList.
        if (!isInited)
        {
            base.Init();
            InitAction();
            BoardInstance = BoardBehaviours.Instance;
            TrailRenderer trail = GetComponent<TrailRenderer>();
            trail.sortingLayerName = "candy";
            trail.sortingOrder = 101;
            trail.materials = new Material[] { MonoSingleton<GameInstanceBehaviour>.Instance.giftMaterialList[0] };
        }
        isCollectable = true;
        mID = id;
        mCol = col;
        mRow = row;
        currentSkin = skin;
        speed = downSpeed;
    }
    public override void InitGen(int id, int col, int row, string skin, Vector3 position)
    {
        Init(id, col, row, skin);
        mDestinationPosition = position;
        isFirstLanding = true;
        switchState(State.GEN);
    }

    #region Update State
    protected virtual void updateCatchOutState()
    {
        // CatchOutSpeed grows by 0.5 per second and timeCount by CatchOutSpeed per second, so the
        // flight accelerates. Starting at 1, timeCount is about t + 0.25·t² and reaches 1 after
        // roughly 0.83 s. The raised CatchOutSpeed stays on the instance.
        CatchOutSpeed += 0.5f * Time.smoothDeltaTime;
        timeCount += CatchOutSpeed * Time.smoothDeltaTime;
        // The position is set before the end check, so the last frame evaluates the curve at a
        // timeCount of 1 or slightly above.
        transform.position = curvePath.CalculateBezierPoint(timeCount);
        if (timeCount >= 1f)
        {
            UpdateMission(mID);
            Singleton<SoundController>.Instance.playSound(25);
            BoardInstance.updateRewardText();
            Destroy(this.gameObject);
        }
    }
    private void UpdateMission(int mId)
    {
        // The payload is the id followed by .0, so an mID of 11 posts 11.0.
        EvenDispatcherExtension.PostEvent(EventDispatcher.Instance, EventID.OnCollect, mId + ".0");
    }
    #endregion
}
