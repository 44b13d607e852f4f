/*
 * Runs a board cookie as a per-frame state machine built on the cupcake class. Update looks up the
 * delegate for the current state in an array filled by InitAction and calls it, so Init must run
 * before the first unpaused frame. Hits come through the inherited hit, which lowers the level and
 * either plays a hit animation or sends the cookie out through CatchOut. Between hits the cookie
 * falls into empty cells below it, lands, and can be moved by swap or cross. Each of these sets a
 * destination that the matching update moves toward.
 */
using Spine.Unity;
using UnityEngine;
using System.Collections;
using System;

public class CookieBehaviour : CupcakeBehaviour, ICrossable, IDownable, ISwapable, IHitable, ICheckHit
{
    /// <summary>
    /// Constant speeds for cross and swap moves, in local units per second since they are
    /// multiplied by Time.smoothDeltaTime.
    /// </summary>
    public float crossSpeed;
    public float swapSpeed;
    /// <summary>
    /// A fall grows speed by downAceleration per second up to downMax, and downSpeed is the value
    /// speed is reset to after each landing.
    /// </summary>
    public float downMax;
    public float downSpeed;
    public float downAceleration;

    protected float speed;
    
    /// <summary>
    /// Last result of GetRowCandyCanMoveDown: a row index when an empty cell was found, -1 when the
    /// first non-hole cell below is taken, -2 when only holes or the board edge lie below.
    /// </summary>
    protected int tempRow;

    /// <summary>
    /// UpdateLandingState runs every frame, so this flag keeps it to one DoDropAnim coroutine per
    /// landing.
    /// </summary>
    private bool _isPlayingDropAnim;

    protected Vector3 mDestinationPosition;
    /// <summary>
    /// Indexed by the integer value of State; entries for HIT, CATCHOUT and GEN stay null, so in
    /// those states Update does nothing.
    /// </summary>
    private Action[] actions;

    private void Update()
    {
        if (isPauseGame) { return; }
        Action call = actions[(int)_state];
        if(call != null)
        {
            call();
        }
    }

    public override void Init(int id, int col, int row, int level)
    {
        base.Init();
        
        // Unlike the base Init, which sets isBlock to true, the cookie is set to false here.
        isBlock = false;
        _boardInstance = BoardBehaviours.Instance;
        mID = id;
        mCol = col;
        mRow = row;
        _currLevel = level;

        SwitchState(State.NORMAL);
        PlayIdleAnim();
        // InitAction runs last, after the state and idle animation are set; Update indexes the
        // array it builds, so the array has to exist before the first unpaused frame.
        InitAction();
    }

    protected void InitAction()
    {
        Array arr = Enum.GetValues(typeof(State));
        actions = new Action[arr.Length];
        foreach (State state in arr)
        {
            switch (state)
            {
                case State.CROSS:
                    actions[(int)state] = updateCrossState;
                    break;
                case State.FLY:
                    actions[(int)state] = updateCatchOut;
                    break;
                case State.NORMAL:
                    actions[(int)state] = UpdateNormalState;
                    break;
                case State.MOVEDOWN:
                    actions[(int)state] = UpdateMoveDownState;
                    break;
                case State.LANDING:
                    actions[(int)state] = UpdateLandingState;
                    break;
                case State.KNOCKOUT:
                    actions[(int)state] = updateKnockout;
                    break;
                case State.SWAP:
                    actions[(int)state] = updateSwapState;
                    break;
            }
        }
    }

    public override bool IsInNormalState()
    {
        // LANDING counts as normal here, unlike the base check, so a cookie still in its landing
        // animation already reports true; with an ice cube, the cube must also be idle.
        if (iceCube != null)
        {
            return (_state == State.NORMAL || _state == State.LANDING) && iceCube.IsInIdleState();
        }

        return _state == State.NORMAL || _state == State.LANDING;
    }

    protected override void SwitchState(State state)
    {
        // Once the cookie is flying to its collect target, every later state change made through
        // this method is ignored; swap assigns _state directly and is not stopped by this guard.
        if (_state == State.FLY)
        {
            return;
        }
        base.SwitchState(state);
    }

    protected override void PlayIdleAnim()
    {
        // Level 2 shows the cookie1 clips and level 1 the cookie2 ones; any other level leaves the
        // current animation playing.
        switch (_currLevel)
        {
            case 1:
                setAnim("cookie2", true, 0);
                break;
            case 2:
                setAnim("cookie1", true, 0);
                break;
        }
    }

    protected override IEnumerator PlayHitAnim()
    {
        Singleton<SoundController>.Instance.playSound(72);
        skeletonAnimation.skeleton.SetToSetupPose();
        skeletonAnimation.state.ClearTrack(0);
        // hit has already lowered _currLevel, so case 1 is a hit taken at level 2, which plays the
        // cookie1-2 transition.
        switch (_currLevel)
        {
            case 1:
                setAnim("cookie1-2", false, 0);
                break;
        }
        yield return new WaitUntil(() => { return IsEndOfAnimation(); });

        // The return to NORMAL happens only if the state is still HIT after the animation, so a
        // cookie moved into another state meanwhile is not pulled back.
        if (_currLevel > 0 && _state == State.HIT)
        {
            SwitchState(State.NORMAL);
        }
    }

    public override void hint(string animname)
    {
        // Each direction has a looping hint clip per level; unknown names and levels other than 1
        // or 2 change nothing.
        switch (animname)
        {
            case "Hint_Down":
                if (_currLevel == 1)
                {
                    setAnim("cookie2_hint_down", true, 0);
                }
                else if (_currLevel == 2)
                {
                    setAnim("cookie1_hint_down", true, 0);
                }
                break;
            case "Hint_Up":
                if (_currLevel == 1)
                {
                    setAnim("cookie2_hint_up", true, 0);
                }
                else if (_currLevel == 2)
                {
                    setAnim("cookie1_hint_up", true, 0);
                }
                break;
            case "Hint_Left":
                if (_currLevel == 1)
                {
                    setAnim("cookie2_hint_left", true, 0);
                }
                else if (_currLevel == 2)
                {
                    setAnim("cookie1_hint_left", true, 0);
                }
                break;
            case "Hint_Right":
                if (_currLevel == 1)
                {
                    setAnim("cookie2_hint_right", true, 0);
                }
                else if (_currLevel == 2)
                {
                    setAnim("cookie1_hint_right", true, 0);
                }
                break;
        }
    }

    public override void normalize()
    {
        PlayIdleAnim();
    }

    private void MoveDown(int col, int row, Vector3 downposition)
    {
        // The board list is updated from the old mCol and mRow before they are overwritten, so
        // this call has to come first.
        _boardInstance.updateObjectInList(mCol, mRow, col, row);
        mCol = col;
        mRow = row;
        mDestinationPosition = downposition;
        SwitchState(State.MOVEDOWN);
    }

    #region Normal

    private void UpdateNormalState()
    {
        // A cookie inside an ice cube never starts falling on its own.
        if (iceCube == null) // iceCube
        {

            tempRow = GetRowCandyCanMoveDown();
            // Only a non-negative row means an empty cell was found; -1 and -2 leave the cookie
            // where it is.
            if (tempRow > -1)
            {
                MoveDown(mCol, tempRow, _boardInstance.getBoardPositionWithColRow(mCol, tempRow));
            }
        }
    }

    protected void UpdateLandingState()
    {
        if (!_isPlayingDropAnim)
        {
            StartCoroutine(DoDropAnim());
        }
    }
    private IEnumerator DoDropAnim()
    {
        _isPlayingDropAnim = true;
        switch (_currLevel)
        {
            case 1:
                setAnim("cookie2_landing", false, 0);
                break;
            case 2:
                setAnim("cookie1_landing", false, 0);
                break;
        }
        yield return new WaitUntil(() => { return IsEndOfAnimation(); });
        _isPlayingDropAnim = false;
        // Only a cookie still in LANDING goes back to NORMAL. UpdateNormalState is then called at
        // once, so a cell emptied below during the animation starts a new fall in the same frame.
        if (_state == State.LANDING)
        {
            SwitchState(State.NORMAL);
            UpdateNormalState();
        }
    }

    protected void UpdateMoveDownState()
    {
        // Exact vector equality works here because Vector3.MoveTowards returns the target itself
        // once the remaining distance fits within one step.
        if (transform.localPosition != mDestinationPosition)
        {
            UpdateDownSpeed();
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestinationPosition, (speed * Time.smoothDeltaTime));

        }
        else
        {
            Singleton<SoundController>.Instance.playSound(4);
            tempRow = GetRowCandyCanMoveDown();
            // Another empty cell below continues the fall without resetting speed, so a cookie
            // dropping several cells keeps accelerating; only a final stop resets speed and starts
            // the landing.
            if (tempRow > -1)
            {
                MoveDown(mCol, tempRow, _boardInstance.getBoardPositionWithColRow(mCol, tempRow));
            }
            else
            {
                speed = downSpeed;
                SwitchState(State.LANDING);
                return;
            }
        }
    }

    protected void UpdateDownSpeed()
    {
        // The add happens before the cap is checked, so speed can pass downMax for one frame. With
        // downMax 10, speed 9.9, downAceleration 30 and a 0.02 s frame, speed becomes 10.5, then
        // 10 on the next frame.
        if (speed < downMax)
            speed += downAceleration * Time.smoothDeltaTime;
        else
        {
            speed = downMax;
        }
    }
    private int GetAvailableRowBelow(int belowcol, int belowrow)
    {
        // Holes are skipped by recursing one row down, so only the first non-hole cell below is
        // tested. With rows growing downward, a cookie at row 2 over a hole at row 3 and an empty
        // cell at row 4 gets 4.
        if (_boardInstance.IsBoardHaveHoleAtColRow(belowcol, belowrow))
        {
            // A hole on the last row means nothing below can hold the cookie, reported as -2.
            if (belowrow >= _boardInstance.boardRow - 1) { return -2; }

            return GetAvailableRowBelow(belowcol, belowrow + 1);
        }
        if (_boardInstance.IsCandyNullAtColRow(belowcol, belowrow))
        {
            return belowrow;
        }
        return -1;
    }
    protected int GetRowCandyCanMoveDown()
    {
        // A cookie already on the last row, boardRow - 1, also gets -2.
        if (mRow == _boardInstance.boardRow - 1) { return -2; }

        return GetAvailableRowBelow(mCol, mRow + 1);
    }

    #endregion

    #region Swap
    /// <summary>
    /// Only the cookie's coordinates change here; unlike cross and MoveDown, it does not call
    /// updateObjectInList.
    /// </summary>
    public void swap(int col, int row, Vector3 swapposition)
    {
        mCol = col;
        mRow = row;
        mDestinationPosition = swapposition;
        _state = State.SWAP;
    }
    protected void updateSwapState()
    {
        if (transform.localPosition != mDestinationPosition)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestinationPosition, 
                swapSpeed * Time.smoothDeltaTime);
        }
        else
        {
            SwitchState(State.NORMAL);
        }
    }
    #endregion
    #region Cross
    public void cross(int col, int row, Vector3 crossposition)
    {
        // A cookie held by an ice cube ignores cross requests, leaving both the board list and its
        // state unchanged.
        if (iceCube == null) {

        _boardInstance.updateObjectInList(mCol, mRow, col, row);
        mCol = col;
        mRow = row;
        mDestinationPosition = crossposition;
        SwitchState(State.CROSS);
        }
    }
    protected void updateCrossState()
    {

        if (transform.localPosition != mDestinationPosition)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestinationPosition, crossSpeed * Time.smoothDeltaTime);

        }
        else
        {
            // On arrival the cookie returns to NORMAL, whose next update checks for an empty cell
            // below.
            Singleton<SoundController>.Instance.playSound(4);
            tempRow = GetRowCandyCanMoveDown();
            SwitchState(State.NORMAL);
        }
    }
    #endregion
    
}
