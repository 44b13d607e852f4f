/*
 * A pooled sphere flies from a fusion effect's cell to one candy, turns that candy into a power
 * candy when it lands, and later detonates it on request. InitNew binds the target candy and its
 * colour material, and Update moves the sphere each frame until it arrives. The owning fusion
 * effect polls isFinishMove, then IsTargetCandyExplode, before it calls explode and finally
 * returnToPool. mTargetCandy links these steps, and explode clears it.
 */
using UnityEngine;

public class EffectActive53Behaviour : EffectActive55Behaviour
{
	/// <summary>
	/// Set false by InitNew and true once the sphere has landed; the owning fusion waits until
	/// every sphere in its list reports true.
	/// </summary>
	public bool isFinishMove;
	protected CandyBehaviour mTargetCandy;

	public void explode()
	{
		BoardBehaviours.Instance.explodeCandy(mTargetCandy, mTargetCandy.mID, mTargetCandy.mCol, mTargetCandy.mRow, 0);
		// Clearing the reference makes IsTargetCandyExplode return true on the next poll, so the
		// caller moves past this sphere.
		mTargetCandy = null;
	}

	public bool IsTargetCandyExplode()
	{
		// True when there is no target, the candy's object is inactive, or IsCandyComboParamChange
		// reports true; in each case the caller skips this sphere instead of exploding it.
		return (mTargetCandy == null || !mTargetCandy.gameObject.activeSelf || mTargetCandy.IsCandyComboParamChange());
	}

	public override void returnToPool ()
	{
		EffectController.Instance.returnEffectActive53ToPool (this);
	}

	protected void createReplaceEffect(int col, int row)
	{
		EffectBehaviour eff = EffectController.Instance.retrieveEffectFromPool();
		// Parented to the board so that localPosition is in board space, matching
		// getBoardPositionWithColRow.
		eff.transform.SetParent(BoardBehaviours.Instance.transform);
		eff.transform.localPosition = BoardBehaviours.Instance.getBoardPositionWithColRow(col, row);
		eff.gameObject.SetActive(true);
		eff.InitNew("5_replace",1f);
    }

	public override void Awake()
	{
		Init ();

		materialArray = new Material[1];
		trail = GetComponent<TrailRenderer>();
		trail.sortingLayerName = "effect";
		trail.sortingOrder = -1;
	}

	public virtual void InitNew(CandyBehaviour candy, int col, int row)
	{
		// Repeats Awake's setup while isInited is false, so trail and materialArray exist before
		// the lines below use them.
		if(!isInited)
		{
			Init ();
			materialArray = new Material[1];
			trail = GetComponent<TrailRenderer>();
			trail.sortingLayerName = "effect";
			trail.sortingOrder = -1;
		}

		// The destination is the candy's local position, so the sphere must share the candy's
		// parent space; the fusion effect parents it to the board.
		mDestination = candy.transform.localPosition;
		mTargetCol = col;
		mTargetRow = row;
		// candy.mID indexes materialList directly, without the range clamp the base class applies.
		materialArray[0] = GameInstanceBehaviour.Instance.materialList[candy.mID];
		trail.materials = materialArray;
		isFinishMove = false;
		mTargetCandy = candy;
		resetAnimation(false);
		setAnim("5_active_striple_"+candy.currentSkin,true);
	}

	protected override void Update ()
	{
		if(!isFinishMove)
		{
			// MoveTowards never overshoots, so the exact equality check below passes on the frame
			// the remaining distance fits in one step; at speed 13 and deltaTime 0.02 a step is at
			// most 0.26 units.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestination, sphereMoveSpeed * Time.deltaTime);
		
			if(transform.localPosition == mDestination)
			{
				Singleton<SoundController>.Instance.playSound(36);
				if(GameModel.Instance.currentMode == GameConsts.DEFAULT_MODE_BAKING_TYPE_ID)
				{			
					Transform target = BoardBehaviours.Instance.GetDestinatonCollectTransform(mTargetCandy.getCandyID());
					if(target!= null)
					{
						BoardBehaviours.Instance.generateCandyCollect(mTargetCandy.mID,mTargetCandy.mCol,mTargetCandy.mRow,mTargetCandy.isfish,target);
						mTargetCandy.isfish = false;
					}
				}
				else
				{
					if(mTargetCandy.isfish)
					{						
						BoardBehaviours.Instance.generateCandyFish(mTargetCandy.mID,mTargetCandy.mCol,mTargetCandy.mRow);					
						mTargetCandy.isfish = false;
					}
				}

				// The integer overload of Random.Range excludes the upper bound, so the power is 2
				// or 3.
				mTargetCandy.setPowerCandy(UnityEngine.Random.Range(2,4));

				mTargetCandy.setComboParam();
			

				if(!BoardBehaviours.Instance.isEndGame())
				EventDispatcher.Instance.PostEvent(EventID.OnCreatePiece, mTargetCandy.mPow);

				createReplaceEffect(mTargetCandy.mCol,mTargetCandy.mRow);

				// Stops further movement and landing checks; setAlpha(0) hides the sphere, which
				// stays in the list until the fusion returns it to the pool.
				isFinishMove = true;
				setAlpha(0);
				// The payload is "id.pow", so id 4 with power 3 gives "4.3".
				EventDispatcher.Instance.PostEvent(EventID.OnCollect,mTargetCandy.mID+"."+mTargetCandy.mPow);
			}
		}
	}
}
