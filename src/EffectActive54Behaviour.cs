/*
 * The flight and landing are the same as in EffectActive53Behaviour, with a different animation, a
 * fixed power for the target candy and a separate pool. The owning fusion effect drives it through
 * the inherited isFinishMove, IsTargetCandyExplode and explode members.
 */
using UnityEngine;

public class EffectActive54Behaviour : EffectActive53Behaviour
{
    public override void Awake()
    {
        Init();

        materialArray = new Material[1];
        trail = GetComponent<TrailRenderer>();
        trail.sortingLayerName = "effect";
        trail.sortingOrder = -1;
    }

    /// <summary>
    /// Replaces the parent's InitNew entirely, so a change to the parent's setup has to be repeated
    /// here.
    /// </summary>
    public override void InitNew(CandyBehaviour candy, int col, int row)
    {
        if (!isInited)
        {
            Init();
            materialArray = new Material[1];
            trail = GetComponent<TrailRenderer>();
            trail.sortingLayerName = "effect";
            trail.sortingOrder = -1;
        }

        mDestination = candy.transform.localPosition;
        mTargetCol = col;
        mTargetRow = row;
        materialArray[0] = GameInstanceBehaviour.Instance.materialList[candy.mID];
        trail.materials = materialArray;
        isFinishMove = false;
        mTargetCandy = candy;
        resetAnimation(false);
        // The animation name is the "explode" prefix plus the candy's current skin.
        setAnim("5_active_explode_" + candy.currentSkin, true);
    }

    protected override void Update()
    {
        if (!isFinishMove)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestination, sphereMoveSpeed * Time.deltaTime);

            if (transform.localPosition == mDestination)
            {
                Singleton<SoundController>.Instance.playSound(36);
                // In baking mode the candy is sent to its collect destination only if the board
                // returns one for its id. In other modes only a fish candy spawns a fish. Both
                // paths clear isfish so the extra piece is made once.
                if (GameModel.Instance.currentMode == GameConsts.DEFAULT_MODE_BAKING_TYPE_ID)
                {
                    Transform target = BoardBehaviours.Instance.GetDestinatonCollectTransform(mTargetCandy.getCandyID());
                    if (target != null)
                    {
						// As in the parent, isfish is cleared here after the collect is
						// generated.
						BoardBehaviours.Instance.generateCandyCollect(mTargetCandy.mID, mTargetCandy.mCol, mTargetCandy.mRow, mTargetCandy.isfish, target);
						mTargetCandy.isfish = false;
                    }
                }
                else
                {
                    if (mTargetCandy.isfish)
                    {
						BoardBehaviours.Instance.generateCandyFish (mTargetCandy.mID, mTargetCandy.mCol, mTargetCandy.mRow);
						mTargetCandy.isfish = false;
                    }
                }

                // Always power 4, where the parent picks 2 or 3 at random.
                mTargetCandy.setPowerCandy(4);

                mTargetCandy.setComboParam();

                // OnCreatePiece is skipped once the game has ended, but OnCollect below is still
                // posted.
                if (!BoardBehaviours.Instance.isEndGame())
                    EventDispatcher.Instance.PostEvent(EventID.OnCreatePiece, mTargetCandy.mPow);

                createReplaceEffect(mTargetCandy.mCol, mTargetCandy.mRow);

                isFinishMove = true;
                setAlpha(0);
                EventDispatcher.Instance.PostEvent(EventID.OnCollect, mTargetCandy.mID + "." + mTargetCandy.mPow);
            }
        }
    }

    public override void returnToPool()
    {
        // Goes back to the 54 pool, so retrieveEffectActive54FromPool can hand it out again.
        EffectController.Instance.returnEffectActive54ToPool(this);
    }
}
