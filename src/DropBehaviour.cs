/*
 * Runs a falling board piece as a state machine. Update calls the delegate that InitAction stored
 * for the current state, and switchState swaps the Spine clip and skin before recording the new
 * state. A piece enters through InitGen and falls to its generated cell in GEN. It then moves
 * through MOVEDOWN, LANDING and NORMAL as empty cells open below it, and it can be moved by swap
 * or cross. When only holes or the board's last row lie beneath it, free clears its board cell and
 * destroys it, after landing, after a cross, or when checkEndRow is called.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class DropBehaviour : BoardObject,ICrossable,IDownable,ISwapable,ICheckEnd
{
    /// <summary>
    /// Declaration order gives each state its index in actions; CATCHOUT and DISCONNECT get no
    /// update in this class.
    /// </summary>
    protected enum State{ FLYING, GEN,NORMAL, MOVEDOWN, LANDING,CROSS,SWAP,CATCHOUT,DISCONNECT }
    protected DropBehaviour.State state;

    /// <summary>
    /// Speeds are per second of Time.smoothDeltaTime. Flying, swap and cross moves run at constant
    /// speed, while falls accelerate from speed up to downMax.
    /// </summary>
    public float flyingSpeed;
    public float swapSpeed;
    public float downMax;
    public float downSpeed;
    public float downAceleration;
    public float crossSpeed;
    public float CatchOutSpeed;

    protected Vector3 mDestinationPosition;
    protected Action[] actions;
    protected BoardBehaviours BoardInstance;

    protected float speed;

    /// <summary>
    /// Countdown before a FLYING piece starts moving, and the y above which it is drawn fully
    /// transparent; both are private and read only by updateFlyingState.
    /// </summary>
    private float timecount;
    private float visibleliney;
    /// <summary>
    /// Last result of getRowCandyCanMoveDown: a free row, -1 when blocked, -2 when only holes or
    /// the edge lie below.
    /// </summary>
    protected int tempRow;


    virtual public void cross(int col,int row,Vector3 crossposition)
    {
        // The board list moves first, while mCol and mRow still name the old cell.
        BoardInstance.updateObjectInList(mCol, mRow, col, row);
        mCol = col;
        mRow = row;
        mDestinationPosition = crossposition;
        switchState(State.CROSS);
    }

    #region FunctionCheck
    public void checkEndRow()
    {
        // A piece no longer stored at its own cell is ignored, so only the object the board
        // actually holds there can be freed.
        if (BoardInstance.getObjectWithColRow(mCol, mRow) != gameObject) return;
        tempRow = getRowCandyCanMoveDown();
        // -2 means the piece is on the last row or only holes lie below it; -1 and a free row keep
        // it on the board.
        if (tempRow == -2)
        {
            free();
        }
    }
    #endregion

    #region switchState
    virtual protected void switchState(State newstate)
    {
        // Animation is reset before each new clip, and the current skin is reapplied afterward.
        // SWAP, CATCHOUT and DISCONNECT get no new clip, and the state is assigned last.
        resetAnimation(true);
        switch (newstate)
        {
            case State.FLYING: setAnim("falling", false, 0); break;
            case State.GEN: setAnim("falling", false, 0); break;
            case State.NORMAL: setAnim("normal", true, 0); break;
            case State.MOVEDOWN:setAnim("falling", true, 0); break;
            case State.CROSS:setAnim("falling", true, 0); break;
            case State.LANDING:setAnim("landing", false, 0); break;
        }
        setSkin(currentSkin, false);
        state = newstate;
    }

    #endregion

    #region SwapState

    public void swap(int col, int row, Vector3 swapposition)
    {
        mCol = col;
        mRow = row;
        mDestinationPosition = swapposition;
        // Assigned directly, so a swap keeps the current animation; updateSwapState returns the
        // piece to NORMAL through switchState.
        state = State.SWAP;
    }

    #endregion

    #region MoveDownState

    private void down(int col, int row, Vector3 downposition)
    {
        BoardInstance.updateObjectInList(mCol, mRow,col,row);
        mCol = col;
        mRow = row;
        mDestinationPosition = downposition;
        switchState(State.MOVEDOWN);
    }
    /// <summary>
    /// Clears the board cell before destroying the object, so the board keeps no reference to it;
    /// Gift11Behaviour replaces this with a collect flight.
    /// </summary>
    virtual protected void free()
    {
        BoardInstance.setObjectInList(null, mCol, mRow);
        Destroy(this.gameObject);
    }

    protected void updateDownSpeed()
    {
        // Acceleration is per second: a downAceleration of 40 adds 0.8 on a 0.02 s frame.
        if (speed < downMax)
            speed += downAceleration * Time.smoothDeltaTime;
        else
        {
            speed = downMax;
        }
    }

    #endregion
    
    public override bool IsInNormalState()
    {
        // LANDING counts as normal, so a piece still playing its landing clip already reports
        // true.
        return state == State.NORMAL || state == State.LANDING;
    }

    #region Init
    virtual protected void InitAction()
    {
        Array arr = Enum.GetValues(typeof(State));
        actions = new Action[arr.Length];
        foreach(State state in arr)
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
            }
        }
    }

    virtual protected void Init(int id, int col, int row, string skin)
    {
        // The block runs only while isInited is false, so a reused object keeps its actions, board
        // reference and base setup. The fields after it are reset on every call.
        if (!isInited)
        {
            base.Init();
            InitAction();
            BoardInstance = BoardBehaviours.Instance;
        }
        isCollectable = true;
        mID = id;
        mCol = col;
        mRow = row;
        currentSkin = skin;
        speed = downSpeed;
    }
    virtual public void InitGen(int id, int col, int row, string skin, Vector3 position)
    {
        Init(id, col, row, skin);
        mDestinationPosition = position;
        switchState(State.GEN);
    }

    #endregion
    #region Update
    void Update()
    {
        if (isPauseGame)
        {
            return;
        }
            Action call = actions[(int)state];
            if (call != null)
            {
                call();
            }
     }

    #region FlyingState
    virtual protected void updateFlyingState()
    {
        // The delay counts down with Time.deltaTime, while movement uses Time.smoothDeltaTime.
        timecount -= Time.deltaTime;
        if (timecount > 0)
        {
            return;
        }
        // Above visibleliney the piece is invisible and below it fully opaque, so it appears as it
        // crosses that line.
        if (transform.position.y > visibleliney)
        {
            setAlpha(0);
        }
        else
        {
            setAlpha(1);
        }
        if (transform.localPosition != mDestinationPosition)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestinationPosition, flyingSpeed * Time.smoothDeltaTime);
        }
        else
        {
            switchState(State.LANDING);
        }
    }
    #endregion

    #region MoveDownState

    /// <summary>
    /// Returns the first non-hole row below if that cell is empty, -1 if it is occupied, and -2 if
    /// holes reach the last row. On a 7-row board with holes at rows 5 and 6, a piece at row 4 gets
    /// -2.
    /// </summary>
    private int getAvailableRowBelow(int belowcol, int belowrow)
    {
        if (BoardInstance.IsBoardHaveHoleAtColRow(belowcol, belowrow))
        {
            if (belowrow >= BoardInstance.boardRow - 1){ return -2; }

            return getAvailableRowBelow(belowcol, belowrow + 1);
        }
        if (BoardInstance.IsCandyNullAtColRow(belowcol, belowrow))
        {
            return belowrow;
        }
        return -1;
    }
    protected int getRowCandyCanMoveDown()
    {
        // A piece already on the last row gets -2.
        if (mRow == BoardInstance.boardRow - 1) { return -2; }

        return getAvailableRowBelow(mCol, mRow + 1);
    }
    #endregion

    #region GenState
    protected void updateGenState()
    {
        if (transform.localPosition != mDestinationPosition)
        {
            updateDownSpeed();
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestinationPosition, speed * Time.smoothDeltaTime);
        }
        else
        {
            speed = downSpeed;
            switchState(State.LANDING);
        }
        // This runs after the movement on every frame. A piece headed for a cell with an empty
        // cell under it therefore switches to MOVEDOWN toward the lower cell without landing
        // first.
        updateNormalState();
    }
    #endregion

    #region NormalState

    virtual protected void updateNormalState()
    {
        // isBlock stops a piece from falling on its own.
        if (!isBlock)
        {
            tempRow = getRowCandyCanMoveDown();
            if (tempRow > -1)
            {
                down(mCol, tempRow, BoardInstance.getBoardPositionWithColRow(mCol, tempRow));
            }
        }
    }
    #endregion

    #region MoveDownState

    protected void updateMoveDownState()
    {

        if (transform.localPosition != mDestinationPosition)
        {
            updateDownSpeed();
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestinationPosition, speed * Time.smoothDeltaTime);

        }
        else
        {
            Singleton<SoundController>.Instance.playSound(4);
            tempRow = getRowCandyCanMoveDown();
            // A further empty cell keeps the fall going at the current speed; speed resets to
            // downSpeed only when the piece stops.
            if (tempRow > -1)
            {
                down(mCol, tempRow, BoardInstance.getBoardPositionWithColRow(mCol, tempRow));
            }
            else
            {
                speed = downSpeed;
                switchState(State.LANDING);
                return;
            }
        }
        // This runs mid-fall against the destination row, so a cell that empties below the
        // destination extends the fall. The early return above skips it on the frame the piece
        // lands.
        updateNormalState();
    }
    #endregion

    #region LandingState

    virtual protected void updateLandingState()
    {
        // Waits for the landing clip to finish. A piece with only holes or the last row below is
        // then freed, and any other piece returns to NORMAL.
        if (IsEndOfAnimation())
        {
            tempRow = getRowCandyCanMoveDown();
            if (tempRow == -2)
            {
                free();
            }
            else
            {
                switchState(State.NORMAL);
            }
        }
        // This runs on every landing frame, so an empty cell below ends the landing and starts a
        // new fall at once.
        updateNormalState();
    }
    #endregion

    #region CrossState
    protected void updateCrossState()
    {
        
        if (transform.localPosition != mDestinationPosition)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestinationPosition, crossSpeed * Time.smoothDeltaTime);
        }
        else
        {
            Singleton<SoundController>.Instance.playSound(4);
            tempRow = getRowCandyCanMoveDown();
            // A cross that ends on the last row, or above only holes, frees the piece instead of
            // returning it to NORMAL.
            if (tempRow == -2)
            {
                free();
            }
            else
            {
                switchState(State.NORMAL);
            }
        }
    
    }
    #endregion

    #region SwapState
    protected void updateSwapState()
    {
        if (transform.localPosition != mDestinationPosition)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestinationPosition, swapSpeed * Time.smoothDeltaTime);

        }
        else
        {
            switchState(State.NORMAL);
        }
    

    }

    #endregion

    #endregion
    
}
