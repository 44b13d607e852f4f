using System.Collections;
using UnityEngine;

/// <summary>
/// An ice cube frozen over a board piece. While it is there the piece can not move and every hit
/// goes to the ice instead; each hit takes one layer, and the last one breaks the ice and frees the
/// piece.
/// </summary>
public class IceCubeBehaviour : SpineAnimationBehaviour
{
	private enum State
	{
		IDLE,
		HIT,
		BREAK
	}

	private State state;

	private int mLevel;

	private BoardObject mOwner;

	// Whether the piece was a blocking one before the ice; the ice blocks it (no swap, no fall) until it breaks.
	private bool mOwnerBlocked;

	/// <summary>
	/// The map packs the ice level as a three-digit prefix of the tile value (1NN), so only the last
	/// two digits count; an ice cube has at least one layer.
	/// </summary>
	public void InitIceCube(BoardObject owner, int level)
	{
		Init();
		mOwner = owner;
		mOwnerBlocked = owner.isBlock;
		owner.isBlock = true;
		mLevel = Mathf.Max(1, level % 100);
		owner.iceCube = this;
		transform.SetParent(owner.transform);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		changeSortingOrder(5);
		playIdleAnim();
	}

	public bool IsInIdleState()
	{
		return state == State.IDLE;
	}

	/// <summary>
	/// Hits that land while the ice is already breaking are ignored.
	/// </summary>
	public void GetHit()
	{
		if (state == State.BREAK)
		{
			return;
		}
		mLevel--;
		if (mLevel <= 0)
		{
			StartCoroutine(breakProcess());
		}
		else
		{
			StartCoroutine(hitProcess());
		}
	}

	/// <summary>
	/// Removes the ice at once, without the break animation; used when the piece under it leaves
	/// the board.
	/// </summary>
	public void Destroy()
	{
		if (mOwner != null && mOwner.iceCube == this)
		{
			mOwner.iceCube = null;
		}
		Destroy(gameObject);
	}

	private void playIdleAnim()
	{
		state = State.IDLE;
		resetAnimation(true);
		setAnim("IceCube" + mLevel, true);
	}

	private IEnumerator hitProcess()
	{
		Singleton<SoundController>.Instance.playSound(72);
		state = State.HIT;
		resetAnimation(true);
		setAnim("IceCube_Hit", false);
		while (!IsEndOfAnimation())
		{
			yield return null;
		}
		playIdleAnim();
	}

	/// <summary>
	/// The piece is freed when the break animation ends. A blocking piece stays tracked by the
	/// board; any other piece was tracked only for its ice and is released.
	/// </summary>
	private IEnumerator breakProcess()
	{
		Singleton<SoundController>.Instance.playSound(73);
		state = State.BREAK;
		resetAnimation(true);
		setAnim("IceCube_Break", false);
		while (!IsEndOfAnimation())
		{
			yield return null;
		}
		mOwner.iceCube = null;
		mOwner.isBlock = mOwnerBlocked;
		if (!mOwnerBlocked)
		{
			BoardBehaviours.Instance.removeBoardObjectFromCross(mOwner);
		}
		Destroy(gameObject);
	}
}
