using UnityEngine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;

/// <summary>
/// Base of every piece on the match-three board: its id and cell, the flags the board reads, the
/// ice cube covering it, and its skeleton animation. Init must run before the animation members.
/// </summary>
public class BoardObject : MonoBehaviour
{
	// Special candy powers, read by the board as CandyBehaviour.POWER_*. A plain candy has
	// POWER_NONE; any power of POWER_LINE or more is a special candy.
	public const int POWER_NONE = 0;
	public const int POWER_LINE = 2;
	public const int POWER_LINE_LEFT_RIGHT = 2;
	public const int POWER_LINE_TOP_DOWN = 3;
	public const int POWER_SQUARE = 4;
	public const int POWER_SPHERE = 5;

	[HideInInspector]
	public int mID;

	[HideInInspector]
	public int mCol;

	[HideInInspector]
	public int mRow;

	// A blocked piece can not be swapped, crossed or fall.
	[HideInInspector]
	public bool isBlock;

	// A collectable piece is collected when it reaches the bottom row.
	[HideInInspector]
	public bool isCollectable;

	[HideInInspector]
	public bool isInited;

	[HideInInspector]
	public bool isPauseGame;

	[System.NonSerialized]
	public IceCubeBehaviour iceCube;

	[System.NonSerialized]
	public SkeletonAnimation skeletonAnimation;

	// The base skin name; state skins add a suffix to it.
	[HideInInspector]
	public string currentSkin;

	private MeshRenderer meshRenderer;

	private bool isEndOfAnimation;

	private bool eventCallbackInited;

	private bool isWaitingExplode;

	/// <summary>
	/// Runs once; pieces call it from their own Init.
	/// </summary>
	public virtual void Init()
	{
		if (isInited)
		{
			return;
		}
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		meshRenderer = GetComponent<MeshRenderer>();
		hookAnimationState();
		isInited = true;
	}

	/// <summary>
	/// The animation state may not exist yet at Init, and a reset replaces it; the callbacks are
	/// added to each new state once.
	/// </summary>
	private void hookAnimationState()
	{
		if (eventCallbackInited || skeletonAnimation == null || skeletonAnimation.state == null)
		{
			return;
		}
		skeletonAnimation.state.Start += OnStartAnimation;
		skeletonAnimation.state.End += OnEndAnimation;
		eventCallbackInited = true;
	}

	private void OnStartAnimation(AnimationState state, int trackIndex)
	{
		isEndOfAnimation = false;
	}

	private void OnEndAnimation(AnimationState state, int trackIndex)
	{
		isEndOfAnimation = true;
	}

	public bool IsEndOfAnimation()
	{
		return isEndOfAnimation;
	}

	/// <summary>
	/// Setting the animation already playing keeps it running instead of restarting it.
	/// </summary>
	public void setAnim(string animname, bool isLoop, float timeUpdate = 0f)
	{
		if (animname != skeletonAnimation.AnimationName)
		{
			skeletonAnimation.SetAnimation(animname, isLoop);
		}
		skeletonAnimation.Update(timeUpdate);
		hookAnimationState();
	}

	/// <summary>
	/// Applies the current state without moving time; with needReset the skeleton is rebuilt, which
	/// also brings back its initial skin.
	/// </summary>
	public void resetAnimation(bool needReset = true)
	{
		skeletonAnimation.Update(0f);
		if (needReset)
		{
			skeletonAnimation.Reset();
			eventCallbackInited = false;
		}
		hookAnimationState();
		isEndOfAnimation = false;
	}

	public void setSkin(string skinname, bool isUpdateInitialSkin = false)
	{
		if (isUpdateInitialSkin)
		{
			skeletonAnimation.initialSkinName = skinname;
		}
		skeletonAnimation.skeleton.SetSkin(skinname);
	}

	public void setAlpha(float a)
	{
		skeletonAnimation.skeleton.a = a;
	}

	public void changeSortingOrder(int order)
	{
		meshRenderer.sortingOrder = order;
	}

	/// <summary>
	/// Pieces that move override these with their own states; a still piece is always at rest.
	/// </summary>
	public virtual bool IsInNormalState()
	{
		return true;
	}

	public virtual bool IsInWaitExplodeState()
	{
		return isWaitingExplode;
	}

	public virtual void waitExplode()
	{
		isWaitingExplode = true;
	}

	/// <summary>
	/// Plays the hint animation named by the board (Hint_Up, Hint_Down, Hint_Left, Hint_Right).
	/// </summary>
	public virtual void hint(string animname)
	{
		resetAnimation();
		setAnim(animname, true);
	}

	public virtual void normalize()
	{
		setAnim("normal", true);
		resetAnimation();
	}

	/// <summary>
	/// Called by the board for a collectable piece resting on the bottom row; only pieces that
	/// leave at the bottom (ICheckEnd) are collectable, and such a piece leaves now.
	/// </summary>
	public void collect()
	{
		GetComponent<ICheckEnd>().checkEndRow();
	}
}
