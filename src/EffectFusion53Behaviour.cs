/*
 * A fusion effect sends a sphere to every candy of its id, waits until all spheres have landed and
 * turned their candies into power candies, then detonates those candies one at a time. apply
 * starts castProcess, which ends by switching to DISAPPEAR. There updateDisappearState waits for
 * the disappear animation and for every sphere's isFinishMove, then starts explodeProcess and
 * moves to DISCONNECT, a state with no update action. effectList holds the spheres across these
 * steps and is emptied at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectFusion53Behaviour : EffectFusion55Behaviour {

	protected int tempIndex;

	protected bool isEffectFinishMove;
	protected bool HaveSetAlpha;
	/// <summary>
	/// A cursor shared by both coroutines: castProcess resets it to 0 and explodeProcess advances
	/// it.
	/// </summary>
	private int tempEffectIndex;

	protected List<EffectActive53Behaviour> effectList = new List<EffectActive53Behaviour>();

	public override void Awake()
	{
		Init ();
		InitAction ();
		BoardInstance = BoardBehaviours.Instance;
		mFusionAnim = "5_GodCat_striple";
		timedelay = 0.1f;
	}

	public override void InitNew(int id, int col, int row)
	{
		if(!isInited)
		{
			Init ();
			InitAction ();
			BoardInstance = BoardBehaviours.Instance;
			mFusionAnim = "5_GodCat_striple";
			timedelay = 0.1f;
		}
		mID = id;
		mCol = col;
		mRow = row;
		isEffectFinishMove = false;
		HaveSetAlpha = false;
		switchState(State.APPEAR);
	}

	protected override void free()
	{
		EffectController.Instance.returnEffectFusion53ToPool(this);
	}

	protected override void apply()
	{
		GameInstanceBehaviour.Instance.black.turnOff();
		Singleton<SoundController>.Instance.playSound(18);
		StartCoroutine(castProcess());
	}

	IEnumerator castProcess()
	{
		// tempCol and tempRow are fields, so only one cast can run at a time on an instance.
		for(tempCol = 0; tempCol < BoardInstance.boardColumn; tempCol++)
		{
			for(tempRow = 0; tempRow < BoardInstance.boardRow; tempRow++)
			{
				tempCandy = BoardInstance.getCandyScriptWithColRow(tempCol, tempRow);
				// Targets only candies whose mID matches this fusion and that have no ice cube.
				// Blocked candies still get a sphere but are not put into waitExplode.
				if (tempCandy != null && tempCandy.mID == mID && tempCandy.iceCube == null) {
					if (tempCandy.IsInNormalState () || tempCandy.IsInWaitExplodeState()) {
						if (!tempCandy.isBlock) {
							tempCandy.waitExplode ();
						}
						createEffectSphere (tempCandy, mCol, mRow, tempCol, tempRow);
						// One sphere is launched every timedelay seconds (0.1).
						yield return new WaitForSeconds (timedelay);
					}
				}
			}
		}
		switchState(State.DISAPPEAR);

		tempEffectIndex = 0;
	}

	IEnumerator explodeProcess()
	{
		while (tempEffectIndex < effectList.Count)
		{
			// A handled target advances the cursor after one frame. Otherwise explode runs, and
			// the same index is checked again after 0.5s; by then explode has cleared the target,
			// so it passes.
			if (effectList [tempEffectIndex].IsTargetCandyExplode ()) {
				tempEffectIndex++;
				yield return null;
			} else {
				effectList [tempEffectIndex].explode ();
				yield return new WaitForSeconds (0.5f);
			}
		}
		tempEffectIndex = 0;
		// Spheres go back to the pool only after every target is handled, and the fusion frees
		// itself last.
		while(tempEffectIndex < effectList.Count)
		{
			effectList[tempEffectIndex].returnToPool();
			tempEffectIndex++;
		}
		effectList.Clear();
		free();
	}

	protected override void createEffectSphere(CandyBehaviour candy, int sourcecol, int sourcerow, int targetcol, int targetrow)
	{
		Singleton<SoundController>.Instance.playSound(32);
		EffectActive53Behaviour effectSphere = EffectController.Instance.retrieveEffectActive53FromPool();
		effectSphere.transform.SetParent(BoardInstance.transform);
		effectSphere.transform.localPosition = BoardInstance.getBoardPositionWithColRow(sourcecol,sourcerow);
		effectSphere.gameObject.SetActive(true);
		effectSphere.InitNew(candy, targetcol, targetrow);
		effectList.Add(effectSphere);
	}

	protected override void updateDisappearState()
	{
		// Alpha is hidden once, when the disappear animation ends.
		if(!HaveSetAlpha && IsEndOfAnimation())
		{
			setAlpha(0f);
			HaveSetAlpha = true;
		}
		if (!isEffectFinishMove) {
			// Returns early while any sphere is still moving; with an empty list the flag is set
			// at once.
			for (tempIndex = 0; tempIndex < effectList.Count; tempIndex++) {
				if (!effectList [tempIndex].isFinishMove) {
					return;
				}			
			}
			isEffectFinishMove = true;
		} else {
			// Runs only after both the sphere flag and the alpha flag are set. DISCONNECT has no
			// action, so this block runs once.
			if (HaveSetAlpha) {
				GameInstanceBehaviour.Instance.switchToRunState ();
				StartCoroutine(explodeProcess ());
				switchState(State.DISCONNECT);
			}
		}
		

	}
}
