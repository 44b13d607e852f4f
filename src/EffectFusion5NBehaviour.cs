/*
 * A fusion sends a plain sphere to each candy of its own id that is in normal or wait-explode
 * state, is not power 5 and has no ice cube. It then adds score and moves to DISAPPEAR. It reuses
 * the base state machine and disappear handling. On free it also removes itself from the board's
 * effect list before returning to its pool.
 */
using UnityEngine;
using System.Collections;

public class EffectFusion5NBehaviour : EffectFusion55Behaviour
{
    protected override void free()
    {
        // Removed from the board's list before it goes back to the pool.
        BoardInstance.removeEffectFromList(this);
        EffectController.Instance.returnEffectFusion5NToPool(this);
    }

    public override void Awake()
    {
        Init();
        InitAction();
        BoardInstance = BoardBehaviours.Instance;

        mFusionAnim = "5_GodCat_normal";
        timedelay = 0.1f;
    }

    public override void InitNew(int id, int col, int row)
    {
        if (!isInited)
        {
            Init();
            InitAction();
            BoardInstance = BoardBehaviours.Instance;

            mFusionAnim = "5_GodCat_normal";
            timedelay = 0.1f;
        }
        mID = id;
        mCol = col;
        mRow = row;
        numcount = 0;
        switchState(State.APPEAR);
    }

    protected override IEnumerator explode()
    {
        for (tempCol = 0; tempCol < BoardInstance.boardColumn; tempCol++)
        {
            for (tempRow = 0; tempRow < BoardInstance.boardRow; tempRow++)
            {
                tempCandy = BoardInstance.getCandyScriptWithColRow(tempCol, tempRow);
                // Unlike the base, which hits any hittable object, this loop reaches only candies
                // of this fusion's id.
                if (tempCandy != null && tempCandy.mID == mID)
                {
                    if (tempCandy.IsInNormalState() || tempCandy.IsInWaitExplodeState())
                    {
                        if (tempCandy.mPow != 5 && tempCandy.iceCube == null)
                        {
                            // Blocked candies are not put into waitExplode but still receive a
                            // sphere below.
                            if (!tempCandy.isBlock)
                            {
                                tempCandy.waitExplode();
                            }
                            createEffectSphere(tempCandy, mCol, mRow, tempCol, tempRow);
                            numcount++;
                            if (numcount > 5)
                            {
                                numcount = 0;
                                yield return new WaitForSeconds(timedelay);
                            }
                            else
                            {
                                yield return new WaitForSeconds(0.1f);
                            }
                        }
                    }
                }
            }
        }

        // Same cell-count argument as the base, with 3 in place of 8.
        BoardInstance.addScore(mID, mCol, mRow, 3, BoardInstance.boardRow * BoardInstance.boardColumn);

        // DISAPPEAR is entered before the game returns to its run state.
        switchState(State.DISAPPEAR);
        GameInstanceBehaviour.Instance.switchToRunState();
    }

    protected override void createEffectSphere(CandyBehaviour candy, int sourcecol, int sourcerow, int targetcol, int targetrow)
    {
        Singleton<SoundController>.Instance.playSound(32);
        EffectActive55Behaviour effectSphere = EffectController.Instance.retrieveEffectActive55FromPool();
        effectSphere.transform.SetParent(BoardInstance.transform);
        effectSphere.transform.localPosition = BoardInstance.getBoardPositionWithColRow(sourcecol, sourcerow);
        effectSphere.gameObject.SetActive(true);
        // Each sphere, on landing, starts the board's hit coroutine for its cell through
        // EffectActive55Behaviour.
        effectSphere.InitNew(candy, candy.mID, targetcol, targetrow,candy.currentSkin);
    }
}
