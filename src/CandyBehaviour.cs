/*
 * Runs one candy piece on the board as a state machine. An Init method sets its identity and
 * starting state, and public commands such as swap, cross, shuffle, explode, unify or hit set a
 * destination and switch the state. Update then calls, every frame, the handler that InitAction
 * registered for that state. Each handler moves the transform or counts down a timer, then moves
 * to the next state. While resting or landing, the piece polls the board for an empty cell below
 * and falls into it through down, which updates the board list before changing mCol and mRow.
 * Every removal path ends by returning the object to a pool.
 */
using System.Collections;
using UnityEngine;

public class CandyBehaviour : BoardObject, IHitable, ICrossable, IDownable, ISwapable{

	/// <summary>
	/// The order matters because values are used as indices into actions. WAITEXPLODE and
	/// DISCONNECT get no handler, so Update does nothing while the piece is in either state.
	/// </summary>
	public enum State
	{
		FLYING,
		GEN,
		NORMAL,
		MOVEDOWN,
		LANDING,
		CROSS,
		SWAP,
		WAITEXPLODE,
		EXPLODE,
		SPECIALDISAPPEAR,
		UNIFY,
		WAITUNIFY,
		KNOCKOUT,
		CATCHOUT,
		SHUFFLE,
		DISCONNECT
	}

	public State state;

	public float flyingSpeed;

	public float swapSpeed;

	/// <summary>
	/// Upper limit for speed while updateDownSpeed accelerates it during falls and shuffles.
	/// </summary>
	public float downMax;

	public float downSpeed;

	public float downAceleration;

	public float crossSpeed;

	public float unifySpeed;

	public float catchoutSpeed;

	public float timeanimexplode;

	public float timeanimgiftlanding;

	/// <summary>
	/// 0 is a plain candy; 2, 3, 4 and 5 select the skin suffixes in setPowerCandy and resetSkin.
	/// Any value above 1 makes a hit explode through the board instead of knocking the candy out.
	/// </summary>
	public int mPow;

	public bool priority;

	public bool isfish;

	protected Vector3 mDestinationPosition;

	/// <summary>
	/// Holds one handler per State, indexed by (int)State and filled by InitAction; entries with no
	/// handler stay null.
	/// </summary>
	protected System.Action[] actions;

	protected BoardBehaviours BoardInstance;

	[HideInInspector]
	public bool reachShuffleDestination;

	[HideInInspector]
	public bool backToPositionAfterShuffle;

	/// <summary>
	/// Snapshot taken by setSelfParam and compared by IsCandyPropertyChange; mComboParam works the
	/// same way with setComboParam.
	/// </summary>
	private CandyParam mCurrentParam;

	private CandyParam mComboParam;

    [HideInInspector]
    public SpineAnimationBehaviour mBlocker;

	private float speed;

	/// <summary>
	/// Shared by several states: it is the start delay in FLYING, the countdown in EXPLODE and
	/// SPECIALDISAPPEAR, and the curve parameter from 0 to 1 in CATCHOUT.
	/// </summary>
	private float timecount;

	/// <summary>
	/// World y above which a flying candy is drawn fully transparent.
	/// </summary>
	private float visibleliney;

	private CurvePath curvePath;

	/// <summary>
	/// Becomes true only after the blocker animation finishes. Once set, unblock does nothing until
	/// block clears it again.
	/// </summary>
	private bool isUnblocking;

	protected int tempRow;

	private bool isReturnToMission;

	/// <summary>
	/// Keeps CATCHOUT from starting WaitParticle more than once while the catch-out stays at its
	/// end.
	/// </summary>
	private Coroutine waitCoroutine;

	/// <summary>
	/// LANDING counts as normal so a candy can be matched while its landing animation plays. With
	/// an ice cube, the cube must also be idle.
	/// </summary>
	public override bool IsInNormalState()
	{
		if (iceCube != null)
		{
			return (state == State.NORMAL || state == State.LANDING) && iceCube.IsInIdleState();
		}
		return state == State.NORMAL || state == State.LANDING;
	}

	public override bool IsInWaitExplodeState()
	{
		return state == State.WAITEXPLODE;
	}

	/// <summary>
	/// Returns true if any of id, col, row or pow differ from the last setSelfParam snapshot.
	/// </summary>
	public bool IsCandyPropertyChange()
	{
		if (mID != mCurrentParam.id || mCol != mCurrentParam.col || mRow != mCurrentParam.row || mPow != mCurrentParam.pow)
		{
			return true;
		}
		return false;
	}

	public bool IsCandyComboParamChange()
	{
		if (mID != mComboParam.id || mCol != mComboParam.col || mRow != mComboParam.row || mPow != mComboParam.pow)
		{
			return true;
		}
		return false;
	}

	public string getCurrentSkin()
	{
		return currentSkin;
	}

	public string getState()
	{
		return state.ToString();
	}

	/// <summary>
	/// An ice cube takes the hit in place of the candy. Otherwise the game mode decides how the
	/// candy is removed.
	/// </summary>
	public void hit()
	{
		if (iceCube != null)
		{
			iceCube.GetHit();
		}
		else if (GameModel.Instance.currentMode == (int)MODE.BAKING)
		{
			bakingModeHit();
			return;
		}
		else{
			normalModeHit();
			return;
		}
	}

	/// <summary>
	/// A blocked candy only starts unblocking, with no collect event. A special candy (pow above 1)
	/// is handed to the board to explode. Otherwise it leaves the board list first, then flies to
	/// the fish target if it is a fish, or is knocked left or right with even odds. If starting any
	/// of these throws, it is returned to the pool at once.
	/// </summary>
	private void normalModeHit()
	{
		if (isBlock)
		{
			unblock();
			return;
		}
		EventDispatcher.Instance.PostEvent(EventID.OnCollectPiece, mID);
		if (mPow > 1)
		{
			BoardInstance.explodeCandy(this, mID, mCol, mRow, 0);
			return;
		}
		BoardInstance.removeCandyFromList(this);
		try
		{
			if (isfish)
			{
				normalCatchOut();
			}
			else if (GameUtils.randomPercent(50f))
			{
				knockouttoright();
			}
			else
			{
				knockouttoleft();
			}
		}
		catch
		{
			PoolController.Instance.returnToPool(this);
		}
	}

	/// <summary>
	/// Same flow as normalModeHit, except the board supplies a collect target for getCandyID().
	/// With no target, the candy is knocked out instead.
	/// </summary>
	private void bakingModeHit()
	{
		if (isBlock)
		{
			unblock();
			return;
		}
		EventDispatcher.Instance.PostEvent(EventID.OnCollectPiece, mID);
		if (mPow > 1)
		{
			BoardInstance.explodeCandy(this, mID, mCol, mRow, 0);
			return;
		}
		BoardInstance.removeCandyFromList(this);
		try
		{
			Transform destinatonCollectTransform = BoardInstance.GetDestinatonCollectTransform(getCandyID());
			if (destinatonCollectTransform != null)
			{
				bakingCatchOut(destinatonCollectTransform);
			}
			else if (GameUtils.randomPercent(50f))
			{
				knockouttoright();
			}
			else
			{
				knockouttoleft();
			}
		}
		catch
		{
			PoolController.Instance.returnToPool(this);
		}
	}

	/// <summary>
	/// updateObjectInList receives the old cell before mCol and mRow are overwritten, so the
	/// board's list moves this object to the new cell.
	/// </summary>
	public void cross(int col, int row, Vector3 crossposition)
	{
		BoardInstance.updateObjectInList(mCol, mRow, col, row);
		mCol = col;
		mRow = row;
		mDestinationPosition = crossposition;
		switchState(State.CROSS);
	}

	/// <summary>
	/// Each state picks its animation. resetSkin runs afterwards so the power or fish skin stays
	/// applied over the new animation. Methods that assign state directly keep the current
	/// animation and skin.
	/// </summary>
	protected virtual void switchState(State newstate)
	{
		switch (newstate)
		{
		case State.FLYING:
			resetAnimation();
			setAnim("falling", false);
			break;
		case State.GEN:
			resetAnimation();
			setAnim("falling", false);
			break;
		case State.NORMAL:
			resetAnimation();
			setAnim("normal", true);
			break;
		case State.EXPLODE:
			resetAnimation();
			setAnim("disappear_normal", false);
			break;
		case State.SPECIALDISAPPEAR:
			resetAnimation();
			setAnim("disappear_special", false);
			break;
		case State.MOVEDOWN:
			resetAnimation();
			setAnim("falling", true);
			break;
		case State.CROSS:
			resetAnimation();
			setAnim("falling", true);
			break;
		case State.LANDING:
			resetAnimation();
			setAnim("landing", false);
			break;
		case State.CATCHOUT:
			resetAnimation();
			setAnim("fly", true);
			break;
		default:
			resetAnimation();
			setAnim("normal", true);
			break;
		}
		resetSkin();
		state = newstate;
	}

	public void setSelfParam()
	{
		mCurrentParam = new CandyParam(mID, mCol, mRow, mPow);
	}

	public void setComboParam()
	{
		mComboParam = new CandyParam(mID, mCol, mRow, mPow);
	}

	/// <summary>
	/// Sets the state directly, so the animation and skin stay as they are, and the board list is
	/// not touched here.
	/// </summary>
	public void swap(int col, int row, Vector3 swapposition)
	{
		mCol = col;
		mRow = row;
		mDestinationPosition = swapposition;
		state = State.SWAP;
	}

	/// <summary>
	/// Same ordering as cross: the list entry moves from the old cell to the new one before the
	/// fields change.
	/// </summary>
	protected virtual void down(int col, int row, Vector3 downposition)
	{
		BoardInstance.updateObjectInList(mCol, mRow, col, row);
		mCol = col;
		mRow = row;
		mDestinationPosition = downposition;
		switchState(State.MOVEDOWN);
	}

	public override void waitExplode()
	{
		state = State.WAITEXPLODE;
	}

	/// <summary>
	/// updateExplodeState counts timecount down and returns the candy to the pool after
	/// timeanimexplode seconds.
	/// </summary>
	public void explode()
	{
		timecount = timeanimexplode;
		switchState(State.EXPLODE);
	}

	public void disappearSpecial()
	{
		timecount = timeanimexplode;
		switchState(State.SPECIALDISAPPEAR);
	}

	/// <summary>
	/// Raised to sorting order 100 so the candy draws above the board. Both force components are
	/// random between 300 and 500, pushing it up and to the right.
	/// </summary>
	public void knockouttoright()
	{
		changeSortingOrder(100);
		Vector2 knockForce = Vector2.zero;
		knockForce.x = UnityEngine.Random.Range(300f, 500f);
		knockForce.y = UnityEngine.Random.Range(300f, 500f);
		knockout(knockForce);
	}

	public void knockouttoleft()
	{
		changeSortingOrder(100);
		Vector2 knockForce = Vector2.zero;
		knockForce.x = -UnityEngine.Random.Range(300f, 500f);
		knockForce.y = UnityEngine.Random.Range(300f, 500f);
		knockout(knockForce);
	}

	/// <summary>
	/// Making the body dynamic hands the motion to physics; updateKnockOutState makes it kinematic
	/// again before pooling.
	/// </summary>
	private void knockout(Vector2 knockForce)
	{
		Rigidbody2D component = GetComponent<Rigidbody2D>();
		component.isKinematic = false;
		component.AddForce(knockForce);
		switchState(State.KNOCKOUT);
	}

	public void unify(Vector3 position)
	{
		mDestinationPosition = position;
		state = State.UNIFY;
	}

	/// <summary>
	/// updateWaitUnifyState only hides the candy when the animation ends; it does not return it to
	/// the pool itself.
	/// </summary>
	public void waitunifyspecial()
	{
		resetAnimation();
		setAnim("disappear_special", false);
		resetSkin();
		state = State.WAITUNIFY;
	}

	public void waitunifynormal()
	{
		resetAnimation();
		setAnim("disappear_normal", false);
		resetSkin();
		state = State.WAITUNIFY;
	}

	/// <summary>
	/// Turns the candy into a special piece, posts the creation event and, outside baking mode, the
	/// mission event.
	/// </summary>
	public void reveal(int specialpow)
	{
		mPow = specialpow;
		switchState(State.NORMAL);
		EventDispatcher.Instance.PostEvent(EventID.OnCreatePiece, mPow);
		UpdateSpecialItemMission(mID, mPow);
	}

	/// <summary>
	/// Collects reward 1 and starts a curve from the current world position to the fish target.
	/// timecount restarts at 0 because it is the curve parameter in updateCatchOutState.
	/// </summary>
	public void normalCatchOut()
	{
		BoardInstance.collectReward(1);
		changeSortingOrder(102);
		mDestinationPosition = MonoSingleton<GameInstanceBehaviour>.Instance.fishTransform.position;
		timecount = 0f;
		curvePath.setPoint2(base.transform.position, mDestinationPosition);
		ParticleSystem componentInChildren = GetComponentInChildren<ParticleSystem>();
		SetParticleColor(componentInChildren);
		componentInChildren.Play();
		switchState(State.CATCHOUT);
	}

	/// <summary>
	/// Ids 0 to 5 each get a fixed particle colour; any other id, such as the -1 of a colour bomb,
	/// gets white.
	/// </summary>
	private void SetParticleColor(ParticleSystem particle)
	{
		ParticleSystem.MainModule main = particle.main;
		switch (mID)
		{
		case 0:
			main.startColor = new ParticleSystem.MinMaxGradient(GameUtils.ConvertHexToColor("00c0ff"));
			break;
		case 1:
			main.startColor = new ParticleSystem.MinMaxGradient(GameUtils.ConvertHexToColor("00e201"));
			break;
		case 2:
			main.startColor = new ParticleSystem.MinMaxGradient(GameUtils.ConvertHexToColor("ff7500"));
			break;
		case 3:
			main.startColor = new ParticleSystem.MinMaxGradient(GameUtils.ConvertHexToColor("fd2d56"));
			break;
		case 4:
			main.startColor = new ParticleSystem.MinMaxGradient(GameUtils.ConvertHexToColor("ffa6b8"));
			break;
		case 5:
			main.startColor = new ParticleSystem.MinMaxGradient(GameUtils.ConvertHexToColor("ffce00"));
			break;
		default:
			main.startColor = new ParticleSystem.MinMaxGradient(Color.white);
			break;
		}
	}

	/// <summary>
	/// A fish reports 13 instead of mID, both here and in bakingCatchOut's reward.
	/// </summary>
	public int getCandyID()
	{
		if (isfish)
		{
			return 13;
		}
		return mID;
	}

	/// <summary>
	/// Same as normalCatchOut, but the reward id depends on isfish, the target comes from the
	/// caller, and the curve is built with setPoint instead of setPoint2.
	/// </summary>
	public void bakingCatchOut(Transform desTransform)
	{
		if (isfish)
		{
			BoardInstance.collectReward(13);
		}
		else
		{
			BoardInstance.collectReward(mID);
		}
		changeSortingOrder(102);
		mDestinationPosition = desTransform.position;
		timecount = 0f;
		curvePath.setPoint(base.transform.position, mDestinationPosition);
		ParticleSystem componentInChildren = GetComponentInChildren<ParticleSystem>();
		SetParticleColor(componentInChildren);
		componentInChildren.Play();
		switchState(State.CATCHOUT);
	}

	public override void hint(string animname)
	{
		resetAnimation();
		setAnim(animname, true);
		resetSkin();
	}

	public override void normalize()
	{
		setAnim("normal", true);
		resetAnimation();
		resetSkin();
	}

	/// <summary>
	/// des is used as a world position by the first leg of updateShuffleState. The candy stays in
	/// SHUFFLE after arriving until backToPosition is called.
	/// </summary>
	public void shuffle(int newcol, int newrow, Vector3 des)
	{
		mDestinationPosition = des;
		mCol = newcol;
		mRow = newrow;
		reachShuffleDestination = false;
		backToPositionAfterShuffle = false;
		state = State.SHUFFLE;
	}

	public void backToPosition(Vector3 localposition)
	{
		mDestinationPosition = localposition;
		backToPositionAfterShuffle = true;
		state = State.SHUFFLE;
	}

	public void block(SpineAnimationBehaviour bento)
	{
		isBlock = true;
		isUnblocking = false;
		mBlocker = bento;
	}

	/// <summary>
	/// Does nothing while already unblocking or while an ice cube is present. Otherwise it plays
	/// the break animation, lets the coroutine destroy the blocker, and removes this object from
	/// the board's cross handling.
	/// </summary>
	public void unblock()
	{
		if (!isUnblocking && !(iceCube != null))
		{
			Singleton<SoundController>.Instance.playSound(35);
			mBlocker.setAnim("Bento_break", false);
			StartCoroutine(destroyBlockAnimProcess(mBlocker));
			BoardBehaviours.Instance.removeBoardObjectFromCross(this);
		}
	}

	/// <summary>
	/// Waits for the break animation to end, or for the blocker to be destroyed elsewhere, before
	/// clearing isBlock.
	/// </summary>
	private IEnumerator destroyBlockAnimProcess(SpineAnimationBehaviour blocker)
	{
		while (blocker != null && !blocker.IsEndOfAnimation())
		{
			yield return null;
		}
		isBlock = false;
		isUnblocking = true;
		if (blocker != null)
		{
			Destroy(blocker.gameObject);
		}
	}

	/// <summary>
	/// Example: speed 5, downAceleration 20 and a frame of 0.05 s gives 6. The step can pass
	/// downMax for one frame; the next call clamps it back to downMax.
	/// </summary>
	protected void updateDownSpeed()
	{
		if (speed < downMax)
		{
			speed += downAceleration * Time.smoothDeltaTime;
		}
		else
		{
			speed = downMax;
		}
	}

	public void setSkinName(string skin)
	{
		currentSkin = skin;
	}

	/// <summary>
	/// The suffix is appended to currentSkin without changing it, so later skin resets still start
	/// from the base name. A colour bomb also gets mID -1. The tutorial index is 2, 1 or 0, and -1
	/// for other types, which is still passed on here.
	/// </summary>
	public void setPowerCandy(int type)
	{
		mPow = type;
		if (type == 5)
		{
			mID = -1;
			setSkin("colorbomb");
		}
		else if (type == 4)
		{
			setSkin(currentSkin + "_cov");
		}
		else if (type == 2)
		{
			setSkin(currentSkin + "_hor");
		}
		else if (type == 3)
		{
			setSkin(currentSkin + "_ver");
		}
		skeletonAnimation.Skeleton.SetToSetupPose();
		int num = -1;
		if (type == 5)
		{
			num = 2;
		}
		else if (type == 4)
		{
			num = 1;
		}
		else if (type == 2 || type == 3)
		{
			num = 0;
		}
		GameModel.ReCheckTimesShowImageTutorial(num);
	}

	/// <summary>
	/// Reapplies the skin for the current mPow, or the fish skin for plain fish. Unlike
	/// setPowerCandy, it skips the tutorial check when the index is -1.
	/// </summary>
	private void resetSkin()
	{
		if (mPow == 5)
		{
			setSkin("colorbomb");
		}
		else if (mPow == 4)
		{
			setSkin(currentSkin + "_cov");
		}
		else if (mPow == 2)
		{
			setSkin(currentSkin + "_hor");
		}
		else if (mPow == 3)
		{
			setSkin(currentSkin + "_ver");
		}
		else if (isfish)
		{
			setSkin(currentSkin + "_fish");
		}
		else
		{
			setSkin(currentSkin);
		}
		skeletonAnimation.Skeleton.SetToSetupPose();
		int num = -1;
		if (mPow == 5)
		{
			num = 2;
		}
		else if (mPow == 4)
		{
			num = 1;
		}
		else if (mPow == 2 || mPow == 3)
		{
			num = 0;
		}
		if (num != -1)
		{
			GameModel.ReCheckTimesShowImageTutorial(num);
		}
	}

    /// <summary>
    /// Builds the handler table once per object. States with no case keep a null entry, which
    /// Update skips.
    /// </summary>
    protected virtual void InitAction()
	{
		System.Array values = System.Enum.GetValues(typeof(State));
		actions = new System.Action[values.Length];
		State[] array = (State[])values;
		foreach (State state in array)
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
			case State.EXPLODE:
				actions[(int)state] = updateExplodeState;
				break;
			case State.SPECIALDISAPPEAR:
				actions[(int)state] = updateDisappearSpecialState;
				break;
			case State.UNIFY:
				actions[(int)state] = updateUnifyState;
				break;
			case State.WAITUNIFY:
				actions[(int)state] = updateWaitUnifyState;
				break;
			case State.KNOCKOUT:
				actions[(int)state] = updateKnockOutState;
				break;
			case State.CATCHOUT:
				actions[(int)state] = updateCatchOutState;
				break;
			case State.SHUFFLE:
				actions[(int)state] = updateShuffleState;
				break;
			}
		}
	}

        /// <summary>
        /// The handlers, board reference and curve are created only while isInited is false.
        /// Identity, power, flags and speed are reset on every call, because the same object is
        /// reused after returning to the pool.
        /// </summary>
        protected virtual void Init(int id, int col, int row, string skin)
	{
		if (!isInited)
		{
			base.Init();
			InitAction();
			BoardInstance = BoardBehaviours.Instance;
			curvePath = new CurvePath();
		}
		mID = id;
		mCol = col;
		mRow = row;
		mPow = 0;
		priority = false;
		isBlock = false;
		isfish = false;
		currentSkin = skin;
		speed = downSpeed;
		reachShuffleDestination = false;
	}

	public void InitGen(int id, int col, int row, string skin, Vector3 candyposition, bool fish)
	{
		Init(id, col, row, skin);
		isfish = fish;
		mDestinationPosition = candyposition;
		switchState(State.GEN);
	}

	public void InitNormal(int id, int col, int row, string skin, bool fish)
	{
		Init(id, col, row, skin);
		isfish = fish;
		switchState(State.NORMAL);
	}

	/// <summary>
	/// isfish is not set here and stays false from Init.
	/// </summary>
	public void InitFLying(int id, int col, int row, string skin, Vector3 candyposition, float timedelay, float liney)
	{
		Init(id, col, row, skin);
		mDestinationPosition = candyposition;
		timecount = timedelay;
		visibleliney = liney;
		switchState(State.FLYING);
	}

	/// <summary>
	/// Pausing freezes every state, including timers, because handlers run only from here.
	/// </summary>
	protected virtual void Update()
	{
		if (!isPauseGame && actions[(int)state] != null)
		{
			actions[(int)state]();
		}
	}

	/// <summary>
	/// Stays idle until the delay in timecount runs out. Visibility is tested on world y, while the
	/// movement uses localPosition. Reaching the destination starts LANDING.
	/// </summary>
	private void updateFlyingState()
	{
		timecount -= Time.deltaTime;
		if (timecount > 0f)
		{
			return;
		}
		if (base.transform.position.y > visibleliney)
		{
			setAlpha(0f);
		}
		else
		{
			setAlpha(1f);
		}
		if (base.transform.localPosition != mDestinationPosition)
		{
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, mDestinationPosition, flyingSpeed * Time.smoothDeltaTime);
		}
		else
		{
			switchState(State.LANDING);
		}
	}

	/// <summary>
	/// Skips holes downward through recursion. It returns the first empty row, -1 if the first
	/// non-hole cell is occupied, and -2 if holes reach the bottom row. Example: below row 3, a
	/// hole at row 4 and an empty row 5 gives 5.
	/// </summary>
	private int getAvailableRowBelow(int belowcol, int belowrow)
	{
		if (BoardInstance.IsBoardHaveHoleAtColRow(belowcol, belowrow))
		{
			if (belowrow >= BoardInstance.boardRow - 1)
			{
				return -2;
			}
			return getAvailableRowBelow(belowcol, belowrow + 1);
		}
		if (BoardInstance.IsCandyNullAtColRow(belowcol, belowrow))
		{
			return belowrow;
		}
		return -1;
	}

	private int getRowCandyCanMoveDown()
	{
		if (mRow == BoardInstance.boardRow - 1)
		{
			return -2;
		}
		return getAvailableRowBelow(mCol, mRow + 1);
	}

	/// <summary>
	/// Also runs updateNormalState, so a new candy can redirect to a lower empty cell while still
	/// falling.
	/// </summary>
	private void updateGenState()
	{
		if (base.transform.localPosition != mDestinationPosition)
		{
			updateDownSpeed();
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, mDestinationPosition, speed * Time.smoothDeltaTime);
		}
		else
		{
			speed = downSpeed;
			switchState(State.LANDING);
		}
		updateNormalState();
	}

	private void updateNormalState()
	{
		if (!isBlock)
		{
			tempRow = getRowCandyCanMoveDown();
			if (tempRow > -1)
			{
				down(mCol, tempRow, BoardInstance.getBoardPositionWithColRow(mCol, tempRow));
			}
		}
	}

	/// <summary>
	/// On arrival, if another empty cell lies below, it chains down without resetting speed, so
	/// acceleration carries across cells. The drop sound plays at each arrival.
	/// </summary>
	private void updateMoveDownState()
	{
		if (base.transform.localPosition != mDestinationPosition)
		{
			updateDownSpeed();
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, mDestinationPosition, speed * Time.smoothDeltaTime);
		}
		else
		{
			Singleton<SoundController>.Instance.playSoundCandyDrop();
			tempRow = getRowCandyCanMoveDown();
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
		updateNormalState();
	}

	private void updateLandingState()
	{
		if (IsEndOfAnimation())
		{
			switchState(State.NORMAL);
		}
		updateNormalState();
	}

	private void updateCrossState()
	{
		if (base.transform.localPosition != mDestinationPosition)
		{
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, mDestinationPosition, crossSpeed * Time.smoothDeltaTime);
		}
		else
		{
			Singleton<SoundController>.Instance.playSoundCandyDrop();
			switchState(State.NORMAL);
		}
	}

	private void updateSwapState()
	{
		if (base.transform.localPosition != mDestinationPosition)
		{
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, mDestinationPosition, swapSpeed * Time.smoothDeltaTime);
		}
		else
		{
			switchState(State.NORMAL);
		}
	}

	/// <summary>
	/// DISCONNECT has no handler, so the candy stays inert until an Init method reuses it.
	/// </summary>
	private void updateExplodeState()
	{
		timecount -= Time.deltaTime;
		if (timecount < 0f)
		{
			state = State.DISCONNECT;
			BoardBehaviours.Instance.returnToPool(this);
		}
	}

	private void updateDisappearSpecialState()
	{
		timecount -= Time.deltaTime;
		if (timecount < 0f)
		{
			state = State.DISCONNECT;
			BoardBehaviours.Instance.returnToPool(this);
		}
	}

	private void updateUnifyState()
	{
		base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, mDestinationPosition, unifySpeed * Time.smoothDeltaTime);
		if (base.transform.localPosition == mDestinationPosition)
		{
			state = State.DISCONNECT;
			BoardBehaviours.Instance.returnToPool(this);
		}
	}

	private void updateWaitUnifyState()
	{
		if (IsEndOfAnimation())
		{
			setAlpha(0f);
		}
	}

	private void OnEnable()
	{
		isReturnToMission = false;
	}

	/// <summary>
	/// Returns to the pool only once the timer has run out and the candy has fallen below
	/// -orthographicSize in world y.
	/// </summary>
	private void updateKnockOutState()
	{
		timecount -= Time.smoothDeltaTime;
		if (timecount < 0f && base.transform.position.y < 0f - Camera.main.orthographicSize)
		{
			changeSortingOrder(0);
			GetComponent<Rigidbody2D>().isKinematic = true;
			PoolController.Instance.returnToPool(this);
		}
	}

	/// <summary>
	/// timecount goes from 0 to 1 along the curve. Outside baking mode, the candy turns to face its
	/// direction of travel: Atan2 gives radians, 57.29578 converts them to degrees, and -90 points
	/// the sprite's up axis along the path. Example: moving straight right gives 0, so z is -90.
	/// </summary>
	private void updateCatchOutState()
	{
		timecount += Time.smoothDeltaTime;
		if (timecount >= 1f)
		{
			changeSortingOrder(0);
			BoardInstance.updateRewardText();
			if (waitCoroutine == null)
			{
				waitCoroutine = StartCoroutine(WaitParticle());
			}
			return;
		}

		Vector3 vector = curvePath.CalculateBezierPoint(timecount);
		if (GameModel.Instance.currentMode != (int)MODE.BAKING)
		{
			Vector3 vector2 = vector - base.transform.position;
			float z = Mathf.Atan2(vector2.y, vector2.x) * 57.29578f;
			base.transform.localRotation = Quaternion.Euler(0f, 0f, z - 90f);
		}
		base.transform.position = vector;
	}

	/// <summary>
	/// Hides the mesh and stops the particles, then waits 0.5 s before restoring the mesh and
	/// pooling the object. The mesh is re-enabled first so a reused candy is visible.
	/// </summary>
	private IEnumerator WaitParticle()
	{
		transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		GetComponent<MeshRenderer>().enabled = false;
		ParticleSystem particle = GetComponentInChildren<ParticleSystem>();
		particle.Stop();
		yield return new WaitForSeconds(0.5f);
		GetComponent<MeshRenderer>().enabled = true;
		waitCoroutine = null;
		PoolController.Instance.returnToPool(this);
	}

	/// <summary>
	/// The first leg moves in world space to the shuffle target. The second leg runs only after
	/// backToPosition and moves in local space, ending in NORMAL without a switchState animation
	/// change.
	/// </summary>
	private void updateShuffleState()
	{
		if (!reachShuffleDestination)
		{
			updateDownSpeed();
			base.transform.position = Vector3.MoveTowards(base.transform.position, mDestinationPosition, speed * Time.smoothDeltaTime);
			if (base.transform.position == mDestinationPosition)
			{
				speed = downSpeed;
				reachShuffleDestination = true;
			}
		}
		else if (backToPositionAfterShuffle)
		{
			updateDownSpeed();
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, mDestinationPosition, speed * Time.smoothDeltaTime);
			if (base.transform.localPosition == mDestinationPosition)
			{
				speed = downSpeed;
				state = State.NORMAL;
			}
		}
	}

	/// <summary>
	/// Example: mID 2 with mPow 4 posts "2.4". Nothing is posted in baking mode or for plain
	/// candies.
	/// </summary>
	private void UpdateSpecialItemMission(int mID, int mPow)
	{
		if (GameModel.Instance.currentMode == (int)MODE.BAKING)
		{
			return;
		}
		if (mPow > 0)
		{
			EventDispatcher.Instance.PostEvent(EventID.OnCollect, mID + "." + mPow);
		}
	}
}
