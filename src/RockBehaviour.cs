/*
 * Rock that blocks a cell and takes several hits to break. Each hit lowers the level, and a
 * coroutine plays a transition clip before returning to NORMAL, so IsInNormalState is false
 * meanwhile. When the level reaches 0, Break plays its clip, clears the cell and cross entry, and
 * destroys the rock.
 */
using UnityEngine;
using System.Collections;

public class RockBehaviour : BoardObject, IHitable
{
	private enum State
	{
		NORMAL,
		HIT,
		BREAK
	}

	private int _currLevel;
	private State _state;
	private BoardBehaviours _boardInstance;

	public void Init (int id, int col, int row, int level)
	{
		base.Init ();
		this.isBlock = true;
		this._boardInstance = BoardBehaviours.Instance;
		this.mID = id;
		this.mCol = col;
		this.mRow = row;
		this._currLevel = level;
		SwitchState (State.NORMAL);
		PlayIdleAnim ();
	}

	public override bool IsInNormalState ()
	{
		return this._state == State.NORMAL;
	}

	private void SwitchState (State state)
	{
		switch (state) {
			case State.NORMAL :
				break;
			case State.HIT :
				StartCoroutine (PlayHitAnim ());
				break;
			case State.BREAK :
				StartCoroutine (Break ());
				break;
		}

		this._state = state;
	}

	private void PlayIdleAnim ()
	{
		// Level and idle clip run in reverse: level 3 shows "Rock1" and level 1 shows "Rock3".
		switch (this._currLevel) {
			case 1 :
				setAnim ("Rock3", true, 0f);
				break;
			case 2 :
				setAnim ("Rock2", true, 0f);
				break;
			case 3 :
				setAnim ("Rock1", true, 0f);
				break;
		}

		resetAnimation (true);
	}

	private IEnumerator PlayHitAnim ()
	{
		Singleton<SoundController>.Instance.playSound (72);
		// Switches on the already lowered level, so a hit from 3 to 2 plays "Rock1_2" and a hit
		// from 2 to 1 plays "Rock2_3".
		switch (this._currLevel) {
			case 2 :
				setAnim ("Rock1_2", false, 0f);
				break;
			case 1 :
				setAnim ("Rock2_3", false, 0f);
				break;
		}

		resetAnimation (true);
		while (!IsEndOfAnimation()) {
			yield return null;
		}

		SwitchState (State.NORMAL);
	}

	private IEnumerator Break ()
	{
		Singleton<SoundController>.Instance.playSound (73);
		setAnim ("Rock4", false, 0f);
		resetAnimation (true);
		while (!IsEndOfAnimation()) {
			yield return null;
		}

		_boardInstance.setObjectInList (null, mCol, mRow);
		_boardInstance.removeBoardObjectFromCross (this);
		Destroy (gameObject);
	}

	public void hit ()
	{
		this._currLevel--;

		if (this._currLevel <= 0) {
			SwitchState (State.BREAK);
		} else {
			SwitchState (State.HIT);
		}
	}
}
