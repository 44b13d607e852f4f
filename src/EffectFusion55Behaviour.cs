/*
 * A state-driven fusion effect plays an appear animation, then enters NORMAL and runs apply. The
 * explode coroutine sends a sphere to every hittable board object except power-5 candies without
 * ice, adds score and moves to DISAPPEAR. When that animation ends the effect frees itself. Update
 * dispatches through an action table, built by InitAction and indexed by state. Subclasses
 * override apply, explode, createEffectSphere, updateDisappearState and free to change the targets
 * and what follows.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class EffectFusion55Behaviour : EffectBehaviour {
	protected enum State
	{
		APPEAR,
		NORMAL,
		DISAPPEAR,
        DISCONNECT
	}

	protected State state;
    protected BoardBehaviours BoardInstance;

	/// <summary>
	/// Only APPEAR and DISAPPEAR get entries; NORMAL and DISCONNECT stay null, so Update does
	/// nothing in those states.
	/// </summary>
	private UnityAction[] actions;
	private UnityAction tempAction;

	protected int mID;
	protected int mCol;
	protected int mRow;
	protected string mFusionAnim;
    protected float timedelay;
	/// <summary>
	/// Counts spheres since the last reset; InitNew sets it to 0.
	/// </summary>
	protected int numcount;

	protected CandyBehaviour tempCandy;
	protected int tempCol;
	protected int tempRow;
    private BoardObject tempObj;

	public override void Awake()
	{
		Init ();
		InitAction ();
		BoardInstance = BoardBehaviours.Instance;

		mFusionAnim = "5_GodCat_55";
		timedelay = 0.1f;
	}

	public virtual void InitNew(int id, int col, int row)
	{
		if(!isInited)
		{
			Init ();
			InitAction ();
			BoardInstance = BoardBehaviours.Instance;

			mFusionAnim = "5_GodCat_55";
			timedelay = 0.1f;
		}
		mID = id;
		mCol = col;
		mRow = row;
		numcount = 0;
		switchState(State.APPEAR);
	}

	protected void InitAction()
	{
		Array temparr = Enum.GetValues(typeof(State));
		// Sized from the enum count, so indexing by (int)state holds while the values stay 0 to
		// n-1.
		actions = new UnityAction[temparr.Length];
		foreach(State state in temparr)
		{
			switch(state)
			{
			case State.APPEAR:
				actions[(int)state] = updateAppearState;
				break;
			case State.DISAPPEAR:
				actions[(int)state] = updateDisappearState;
				break;
			}
		}
	}

	protected override void free()
	{
		EffectController.Instance.returnEffectFusion55ToPool(this);
	}

	protected virtual void apply()
	{
		GameInstanceBehaviour.Instance.black.turnOff();
		Singleton<SoundController>.Instance.playSound(18);
		StartCoroutine(explode());
	}

	protected void switchState(State newstate)
	{
		// Assigned before the switch, so a state set from inside apply is kept.
		state = newstate;
		switch(newstate)
		{
		case State.NORMAL:
			resetAnimation(false);
			setAnim(mFusionAnim,true);
			// Called synchronously on entering NORMAL; apply only starts a coroutine, so it
			// returns at once.
			apply ();
			break;
		case State.APPEAR:
			resetAnimation(false);
			setAnim(mFusionAnim+"_appear", false);
			break;
		case State.DISAPPEAR:
			resetAnimation(false);
			setAnim(mFusionAnim+"_disappear", false);
			break;
		}
	}

    protected virtual IEnumerator explode()
	{
		for(tempCol = 0; tempCol < BoardInstance.boardColumn; tempCol++)
		{
			for(tempRow = 0; tempRow < BoardInstance.boardRow; tempRow++)
			{
                tempObj = BoardInstance.getBoardObjectHitable(tempCol, tempRow);
                if (tempObj != null) {
					// The exact type comparison excludes subclasses of CandyBehaviour, so only
					// plain candies are skipped or put into waitExplode.
					if (tempObj.iceCube == null && tempObj.GetType() == typeof(CandyBehaviour)  && tempObj.GetComponent<CandyBehaviour>().mPow == 5)
                        continue;
                    if (!tempObj.isBlock && tempObj.GetType() == typeof(CandyBehaviour))
                    {
                        tempObj.waitExplode();
                    }
					// The argument is a BoardObject, so overload resolution picks the private
					// overload below, not the virtual candy one.
					createEffectSphere (tempObj, mCol, mRow, tempCol, tempRow);
					numcount++;
					// numcount resets after every sixth sphere. Both branches wait, and the waits
					// are equal while timedelay is 0.1.
					if(numcount > 5)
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
		// The last argument is the board's cell count; a 9 by 9 board gives 81.
		BoardInstance.addScore(mID,mCol,mRow,8, BoardInstance.boardRow * BoardInstance.boardColumn);
		switchState(State.DISAPPEAR);
		GameInstanceBehaviour.Instance.switchToRunState();
	}

    /// <summary>
    /// Empty in this class; subclasses fill it in.
    /// </summary>
    protected virtual void createEffectSphere(CandyBehaviour candy, int sourcecol, int sourcerow, int targetcol, int targetrow)
    {
    }

    private void createEffectSphere(BoardObject boardObj, int sourcecol, int sourcerow, int targetcol, int targetrow)
    {
        Singleton<SoundController>.Instance.playSound(32);
        EffectActive55Behaviour effectSphere = EffectController.Instance.retrieveEffectActive55FromPool();
        effectSphere.transform.SetParent(BoardInstance.transform);
        effectSphere.transform.localPosition = BoardInstance.getBoardPositionWithColRow(sourcecol, sourcerow);
        effectSphere.gameObject.SetActive(true);
        if(boardObj.GetType() == typeof(CandyBehaviour))
        {
            effectSphere.InitNew(boardObj, boardObj.mID, targetcol, targetrow,boardObj.currentSkin);
        }
        else
        {
            // Non-candy objects get material index 3 and the skin "pink".
            effectSphere.InitNew(boardObj, 3 , targetcol, targetrow,"pink");
        }
	}

	protected override void Update ()
	{
		// Casting the state to int indexes the table built by InitAction.
		tempAction = actions[(int)state];
		if(tempAction != null)
		{
			tempAction();
		}
	}

	private void updateAppearState()
	{
		if(IsEndOfAnimation())
		{
			switchState(State.NORMAL);
		}
	}

	protected virtual void updateDisappearState()
	{
		if(IsEndOfAnimation())
		{
			free();
		}
	}
}
