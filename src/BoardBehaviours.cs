using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class BoardBehaviours : MonoBehaviour {
	// instance of this script
	protected static BoardBehaviours mInstance;
	
	public int boardColumn;

	public int boardRow;

	// variables for board calculations
	public float boardTileW;
	public float boardTileH;
	
	public float boardTileWScale;
	public float boardTileHScale;
	
	// array save the positions of candies correspondint to the platform
	// **clone from candy list
	public GameObject[][] listCandies;
	
	// control board touch or not
	// normally the board is touchable
	// but for special cases, board can not touchable
	protected bool IsBoardTouchable = true;
	
	// running effects that keep the board busy
	protected List<EffectBehaviour> effectList = new List<EffectBehaviour>();
	
	// return the instance of board
	public static BoardBehaviours Instance {
	    get {
		return mInstance;
	    }
	}
	
	// game model
	protected GameModel gameModel = null;
	
	// top tile row of each column
	protected int[] ListTopRow;
	
	// list of candy name;
	// candy name list is retrieve from game model
	protected string[] candynameList;
	
	// list of candy type
	// candy type list is retrieve from game model
	
	protected int[] candytypeList;

	// start height and visible line for generated candies
	protected float sizey;
	protected float visibleliney;

	// world position of the top left corner of board
	protected Vector3 WorldPosition;

	// board children
	private Transform EffectHolder;
	private GameObject hintAnim;
	private RewardTextBehaviour rewardTextAnim;
	protected Transform tilesTransform;

	// tiles of the map
	private int[][] listTiles;
	protected TileBehaviour[,] tileScripts;

	// score text color
	private Color[] scoreColorList;

	// number of fishes on board at first;
	private int NumOfFishOnBoard;
	
	// start candy and end candy use for calculation of swap
	private BoardObject startObject;
	private BoardObject endObject;
	
	// cast at startObject and endObject to be CandyBehaviour
	private CandyBehaviour startCandy;
	private CandyBehaviour endCandy;
	
	// variable for unification
	protected List<ArrayList> listUnifyCandies = new List<ArrayList> ();
	
	// chain needs a stack
	private int chainCount;
	private int chainreward;
	
	// calculation variable
	private float StartX;
	private float StartY;
	
	// calculation variable for border
	private float StartBorderX;
	private float StartBorderY;
	
	// final index calculation variable
	private float EndX;
	private float EndY;
	 
	// count num of sphere in one round. sphere needs to limit.
	private int numOfDropType;
	
	// current number of fish on board
	protected int numOfFish;
	
	// count number of cookie that already bake so that it doesn't over limit;
	protected int numOfCookie;
	
	// the index of the gift in list generate
	private int GiftIndex;

	protected bool hasGiftInBoard;

	// tutorial candies generated in order
	private int tutorialIndex;
	private int[] tutorialcandyid = new int[] {0, 1, 2, 3, 4, 2};

	// number of fishes collected
	private int collectedFishNumber;

	//==========CHAIN REWARD ELEMENT=============//
	// temp list node
	protected List<BoardObject> currentCross = new List<BoardObject> ();

	// chain reward
	private List<int> rewardPointList = new List<int> ();
	
	//==========CHAIN REWARD ELEMENT END=============//
	
	[HideInInspector]
	public bool
		isInFirstTimeTutorial = false;
	
	//==========HINT ELEMENT=============//
	// current list for hint
	private List<BoardObject> currentHintList = null;

	// the dictionary of all candy for hint
	private List<List<BoardObject>> hintDic = new List<List<BoardObject>> ();

	// the priority list of candy for hint
	private List<BoardObject> priorityHintList = new List<BoardObject> ();

	[HideInInspector]
	public
	// is showing hint
	bool
		isShowingHint = false;
	
	//==========HINT ELEMENT END=============//
	
	//==========MATCH THREE ELEMENT=============//
	// variable for match three

	// bound candy list for match three
	private ArrayList boundcandyDicLeft = new ArrayList ();
	private ArrayList boundcandyDicTop = new ArrayList ();
	private ArrayList boundcandyDicRight = new ArrayList ();
	private ArrayList boundcandyDicDown = new ArrayList ();
	
	// the dictionary of all candy for match three
	private List<ArrayList> matchThreeDic = new List<ArrayList> ();
	
	//==========MATCH THREE ELEMENT END=============//

	//=========SHUFFLE ELEMENT============//
	
	// candies in shuffle
	private List<CandyBehaviour> shuffleList = new List<CandyBehaviour> ();
	private List<CandyBehaviour> shuffleCopyList;

	// finish shuffle flag
	private bool
		isFinishShuffle = false;
	
	//=========SHUFFLE ELEMENT END============//

	//=========MEOW ELEMENT============//

	// flag to check reach goal
	protected bool
		isFinishShowGoal = false;

	// flag to check board has show meow board or not;
	private bool
		haveShowMeoWBoard = false;

	// flag to check remain step board finish
	private bool
		isFinishShowMeoWBoard = false;
	//=========MEOW ELEMENT END============//
	
	//=========MORE TURN ELEMENT============//
	
	// flag to check user purchase more turn success or not
	protected bool
		isFinishShowMoreTurn = false;
	
	protected bool
		isPurchaseMoreTurnSuccess = false;
	
	//=========MORE TURN ELEMENT END============//

	//=========REMAIN SPECIAL CANDY ELEMENT============//

	// list of candies can be explode using remain step
	private List<CandyBehaviour> remainSpecialList = new List<CandyBehaviour> ();

	// flag to check finish explode remain step special candies
	private bool
		isFinishRemainSpecial = false;
	
	//=========REMAIN SPECIAL CANDY ELEMENT END============//
	
	//=========REMAIN TURN CANDY ELEMENT============//
	
	// list of effect casting to candy
	private List<EffectActive53Behaviour> remainTurnEffectList = new List<EffectActive53Behaviour> ();

	// list of candies will be casted
	private List<CandyBehaviour> remainTurnCandyList = new List<CandyBehaviour> ();
	
	// flag to check finish cast remain step candies
	private bool
		isFinishRemainTurn = false;
	
	//=========REMAIN TURN CANDY ELEMENT END============//

	// flag to check finish end progress
	private bool
		isFinishEndProgress = false;
	
	// flag to check finish move all candies to ver
	protected bool
		isFinishShowReward = false;

	//=========BASE AWAKE============//
	
	public virtual void OnDestroy() {
		mInstance = null;
	}
	
	//=========BASE AWAKE END============//

	//=========BOARD TOUCHABLE STATE============//
	
	public void disableBoardTouch() {
		IsBoardTouchable = false;
	}

	public void enableBoardTouch() {
		IsBoardTouchable = true;
	}
	
	//=========BOARD TOUCHABLE STATE END============//

	//=========BOARD TOUCH============//
	// return board object in board at screen position
	public BoardObject getBoardObjectAtPosition(Vector3 pos) {

		Vector3 ws = Camera.main.ScreenToWorldPoint (pos);

		ws -= WorldPosition;

		// A touch to the left of or above the board's top-left corner is outside the board.
		// Offsets inside are positive x and negative y.
		if (ws.x < 0 || ws.y > 0)
				return null;

		// Truncating the offset divided by the scaled tile size gives the cell index. For example,
		// x = 2.5 with a tile of 1 gives column 2. Taking Abs turns the negative y into a positive
		// row.
		int col = Mathf.Abs ((int)(ws.x / boardTileWScale));
		int row = Mathf.Abs ((int)(ws.y / boardTileHScale));

		// col % 1 is always 0 for ints, so these lines leave the values unchanged.
		col -= col % 1;
		row -= row % 1;

		return getBoardObjectWithColRow (col, row);
	}

	private bool IsTouchNotFixColumnRow(int touchcol, int touchrow, Vector2 contrainpos1, Vector2 contrainpos2) {
		// This is true when the cell differs from the two allowed cells on both axes. A cell that
		// shares a column or a row with either of them passes.
		return (
				(touchcol != contrainpos1.x || touchcol != contrainpos2.x) && 
				(touchrow != contrainpos1.y || touchrow != contrainpos2.y)
		       );
	}
	
	// return column and row of board object in board at screen position
	public Vector2 GetColRowWithPosition(Vector3 position) {
		Vector3 ws = Camera.main.ScreenToWorldPoint (position);

		ws -= WorldPosition;

		if (ws.x < 0 || ws.y > 0)
				return new Vector2 (-1, -1);
		
		int col = Mathf.Abs ((int)(ws.x / boardTileWScale));
		int row = Mathf.Abs ((int)(ws.y / boardTileHScale));
		
		col -= col % 1;
		row -= row % 1;
		
		return new Vector2(col, row);
	}
	
	// start touch. if touch, check board object at screen position
	public void startTouch (Vector3 pos) {
		// only touchable when Board touchable.
		// the case board can not be touchable is when swap candies is make nosense
		// for example : user try to touch wrongly
		if (IsBoardTouchable) {
			Vector3 ws = Camera.main.ScreenToWorldPoint (pos);

			ws -= WorldPosition;

			if (ws.x < 0 || ws.y > 0)
				return;
			
			int col = Mathf.Abs ((int)(ws.x / boardTileWScale));
			int row = Mathf.Abs ((int)(ws.y / boardTileHScale));

			col -= col % 1;
			row -= row % 1;

			// In the first tutorial phase, only the scripted candies can be picked up.
			if (isInFirstTimeTutorial && GameInstanceBehaviour.Instance.MatchThreeTutorialPhaseNumber == 1
			    && IsTouchNotFixColumnRow(col, row, GameInstanceBehaviour.Instance.TutorialCandy1, GameInstanceBehaviour.Instance.TutorialCandy2)) {

				startObject = null;
				startCandy = null;
				return;
			}
			
			if (col >= 0 && col < boardColumn && row >= 0 && row < boardRow) {
				// get board object and startCandy at screen position
				startObject = getBoardObjectWithColRow (col, row);
				
				// if board object is null or not softable, return
				if (startObject == null || !IsBoardObjectSwapable(startObject)) {
					startObject = null;
					return;
				}
				
				startCandy = startObject.GetComponent<CandyBehaviour>();
			}
		}
	}
	
	// direction variable for swipe
	private const int SWIPE_LEFT = 1;
	private const int SWIPE_UP = 2;
	private const int SWIPE_RIGHT = 3;
	private const int SWIPE_DOWN = 4;
	
	// calculate candy pos if swipe
	public void swipe(int direction) {
		// only touchable when Board touchable.
		// the case board can not be touchable is when swap candies is make nosense
		// for example : user try to swipe wrongly
		if (IsBoardTouchable) {
			// if start object is null, return
			if (startObject == null) {
				// Swiping without a valid start in the tutorial restarts the tutorial step.
				if (isInFirstTimeTutorial && GameInstanceBehaviour.Instance.MatchThreeTutorialPhaseNumber == 1)
				{
					GameInstanceBehaviour.Instance.isResetTutorialMatchThree = true;
				}
				return;
			}
			
			// calculate object new position at swipe direction
			int col, row, endCol, endRow;
			col = endCol = startObject.mCol;
			row = endRow = startObject.mRow;
			
			// Row numbers grow downward, so swiping up lowers the row.
			if (direction == SWIPE_LEFT)
			{
				endCol = col - 1;
				
			}
			else if (direction == SWIPE_UP)
			{
				endRow = row - 1;
			}
			else if (direction == SWIPE_RIGHT)
			{
				endCol = col + 1;
			}
			else if (direction == SWIPE_DOWN)
			{
				endRow = row + 1;
			}
			
			if (isInFirstTimeTutorial && IsTouchNotFixColumnRow(endCol, endRow, GameInstanceBehaviour.Instance.TutorialCandy1, GameInstanceBehaviour.Instance.TutorialCandy2))
			{
				GameInstanceBehaviour.Instance.isResetTutorialMatchThree = true;
				return;
			}

			// check bound, if out of bound -> release board
			if (endCol < 0 || endCol >= boardColumn || endRow < 0 || endRow >= boardRow) {
				
				startRelease();
				return;
			}
			
			// get object at end position;
			endObject = getBoardObjectWithColRow (endCol, endRow);
			
			// check object soft able or not
			if (endObject == null || !IsBoardObjectSwapable(endObject)) {
				
				startRelease();
				return;
			}

			// normaize all candies for hints if show
			if (isShowingHint)
			{
				normalizeHintCandies();
			}

			// cast as a candy behaviour
			endCandy = endObject.GetComponent<CandyBehaviour>();

			// swap candies from respective list
			swapCandyInList (startObject, startObject.mCol, startObject.mRow,
				         endObject, endObject.mCol, endObject.mRow);
			
			// disable touch of board
			disableBoardTouch();
			
			// swicth to swap state
			GameInstanceBehaviour.Instance.switchToSwapState();
		}
	}
	
	// release board
	// assigned nulll to candies
	public void startRelease () {
		// The selection is cleared only while touch is enabled, so a release during a swap keeps
		// the pair that swapBack and the match checks need.
		if (IsBoardTouchable) {
			if (startObject != null) {
				startObject = null;
			}
			
			if (endObject != null) {
				endObject = null;
			}
		}

		if (isInFirstTimeTutorial)
		{
			GameInstanceBehaviour.Instance.isResetTutorialMatchThree = true;
		}
	}

	//=========BOARD TOUCH END============//

	//=========BOARD CHECK AROUND============//
	// have cross checking function
	// for example : gift, jelly
	// check hit at around grid when any candy hit

	// virtual function for check around
	protected virtual void checkHitAround(int col, int row) {
		// This hits the four side neighbours: up, right, down, then left.
		checkHitPart(col, row-1);
		checkHitPart(col+1, row);
		checkHitPart(col, row+1);
		checkHitPart(col-1, row);
	}

	// call hit function if candy is at the position and hitable
	protected void checkHitPart(int col, int row)
	{
		BoardObject obj = getBoardObjectWithColRow(col, row);
		
		if (obj == null) return;

		// Only objects that react to nearby hits, or that are frozen, take damage from a
		// neighbour.
		if (!IsObjectCheckHit(obj)) return;
		
		IHitable hitable = obj.GetComponent<IHitable>();
		
		hitable.hit();
	}

	//=========BOARD CHECK AROUND END============//

	//=========POWER UP EFFECT============//
	
	// create power up and create effect animation of power up
	// create point of animation
	protected EffectPowerUpBehaviour createPowerUp(int col, int row) {
		GameObject effectObj = Instantiate (Resources.Load ("prefabs/puzzle/effect_powerup")) as GameObject;
		effectObj.transform.SetParent (transform);
		
		effectObj.transform.localPosition = getBoardPositionWithColRow(col, row);
		
		return effectObj.GetComponent<EffectPowerUpBehaviour>();
	}

	// setup all power up support
	// reset selected power up
	// look up board
	// cancel showing hint
	// enable all power up buttons
	protected void setupPowerUpManger() {
		// reset power up
		PowerUpManager.Instance.mPowerUpInSelect.reset();
		PowerUpManager.Instance.mPowerUpInSelect = null;
		
		// enable all power up buttons
		PowerUpManager.Instance.enableAllPowerUp();
		// An argument of -1 applies to no particular power-up.
		PowerUpManager.Instance.disableTouchPowerUp(-1);
		PowerUpManager.Instance.hideDesc();
		PowerUpManager.Instance.turnOffBlack();
		
		// cancel showing hint
		if (isShowingHint) {
			normalizeHintCandies();
		}
		
		GameInstanceBehaviour.Instance.resetTimeCountHint();
		
		// lock board
		disableBoardTouch();
	}
	
	// create power up break
	public virtual void createPowerUpBreak(BoardObject boardObject) {
		setupPowerUpManger ();

		EffectPowerUpBehaviour eff = createPowerUp(boardObject.mCol, boardObject.mRow);
		
		eff.InitNew("animation", "item_break", 1f);
		
		// set action on effect
		eff.setEventAction("play", () => {
			// The hit and the unlock wait until the effect's "play" event, so the blast lines up
			// with the animation.
			Singleton<SoundController>.Instance.playSound(31);
			checkHit(boardObject.mCol, boardObject.mRow);

			// unlock board when done
			GameInstanceBehaviour.Instance.switchToRunState();
		});
	}

	// create power up clear
	public virtual void createPowerUpClear(BoardObject boardObject) {
		setupPowerUpManger ();
		
		EffectPowerUpBehaviour eff = createPowerUp(boardObject.mCol, boardObject.mRow);
		
		eff.InitNew("animation", "item_clear", 1f);
		
		// set action on effect
		eff.setEventAction("play", () => {
			Singleton<SoundController>.Instance.playSound(31);
			
			if (boardObject.tag == "candy") {
				// Non-candy objects have no colour, so the line blast takes a random colour for
				// its score text.
				explodeLineLeftRight(boardObject.mID, boardObject.mCol, boardObject.mRow, 0);
			} else {
				explodeLineLeftRight(Random.Range(0, gameModel.scoreColorList.Length), boardObject.mCol, boardObject.mRow, 0);
			}

			// unlock board when done
			GameInstanceBehaviour.Instance.switchToRunState();
		});
		
		int tag = 4;
		
		GameModel.ReCheckTimesShowImageTutorial(tag);
	}
	
	// create power up destroy
	public virtual void createPowerUpDestroy(CandyBehaviour candy) {
		setupPowerUpManger ();
		
		EffectPowerUpBehaviour eff = createPowerUp(candy.mCol, candy.mRow);
		
		eff.InitNew("animation", "item_destroy", 1f);
		
		// set action on effect
		eff.setEventAction("play", () => {
			Singleton<SoundController>.Instance.playSound(31);

			if (candy.mPow == CandyBehaviour.POWER_SPHERE) {
				
				// A sphere hit by the destroy power-up clears two colours. If fewer than two
				// colours are left, nothing happens and the state is switched back to run.
				List<int> idissequence = getNumberOfRandomTypeOnBoard(2);
				
				if (idissequence == null) {
					GameInstanceBehaviour.Instance.switchToRunState();
					return;
				}
				
				int row2;
				
				// The second sphere blast is placed two rows away, below if there is room and
				// above at the bottom edge. For example, on a 9-row board row 7 uses row 5.
				if (candy.mRow < boardRow - 2) {
					row2 = candy.mRow + 2;
				} else {
					row2 = candy.mRow - 2;
				}
				
				explodeSphereWithId(idissequence[0], candy.mCol, candy.mRow, 0);
				explodeSphereWithId(idissequence[1], candy.mCol, row2, 0);

				candy.explode();
			} else {
				explodeSphereWithId(candy.mID, candy.mCol, candy.mRow, 0);
			}

			// unlock board when done
			GameInstanceBehaviour.Instance.switchToRunState();
		});
		
		int tag = 5;
		
		GameModel.ReCheckTimesShowImageTutorial(tag);
	}
	//=========POWER UP EFFECT END============//

	//=========BOARD EFFECT============//

	private EffectBehaviour createEffect(int col, int row) {

		EffectBehaviour effectObj = EffectController.Instance.retrieveEffectFromPool();
		effectObj.transform.SetParent (transform);
		effectObj.transform.localScale = Vector3.one;

		effectObj.transform.localPosition = getBoardPositionWithColRow(col, row);
		
		effectObj.gameObject.SetActive(true);

		return effectObj;
	}

	private void createEffectSpecialAppear(int col, int row) {
		EffectBehaviour eff = createEffect (col, row);

		eff.InitNew ("appear", 1f);
	}

	private EffectLineBehaviour createEffectLine(int col, int row) {

		EffectLineBehaviour effectObj = EffectController.Instance.retrieveEffectLineFromPool();
		effectObj.transform.SetParent (EffectHolder);
		effectObj.transform.localScale = Vector3.one;

		effectObj.transform.localPosition = getBoardPositionWithColRow(col, row);

		effectObj.gameObject.SetActive(true);

		return effectObj;
	}
	
	private void createEffectLineFromColRowToRight(int col, int row) {
		EffectLineBehaviour eff = createEffectLine (col, row);
		
		Vector3 wp = eff.transform.position;
		// The line effect flies to one unit past the right edge of the camera. Each cell's hit
		// point sits one tile before the cell, so cells are hit as the line reaches them.
		wp.x = gameModel.CameraWidth / 2f + 1f;

		eff.InitEffectLineRight (col, row, wp);

		for (int ind = col; ind < boardColumn; ind++) {
			wp = getBoardPositionWithColRow(ind, row);
			wp.x -= boardTileWScale;

			eff.addHitList(new EffectLineParam(ind, row, wp));
		}
	}
	
	private void createEffectLineFromColRowToLeft(int col, int row) {
		EffectLineBehaviour eff = createEffectLine (col, row);
		
		Vector3 wp = eff.transform.position;
		wp.x = -gameModel.CameraWidth / 2f - 1f;

		eff.InitEffectLineLeft (col, row, wp);
		
		for (int ind = col; ind >= 0; ind--) {
			wp = getBoardPositionWithColRow(ind, row);
			wp.x += boardTileWScale;

			eff.addHitList(new EffectLineParam(ind, row, wp));
		}
	}
	
	private void createEffectLineFromColRowToDown(int col, int row) {
		EffectLineBehaviour eff = createEffectLine (col, row);
		
		Vector3 wp = eff.transform.position;
		wp.y = -gameModel.CameraHeight / 2f - 1f;

		eff.InitEffectLineDown (col, row, wp);
		
		for (int ind = row; ind < boardRow; ind++) {
			wp = getBoardPositionWithColRow(col, ind);
			wp.y += boardTileHScale;

			eff.addHitList(new EffectLineParam(col, ind, wp));
		}
	}
	
	private void createEffectLineFromColRowToTop(int col, int row) {
		EffectLineBehaviour eff = createEffectLine (col, row);
		
		Vector3 wp = eff.transform.position;
		wp.y = gameModel.CameraHeight / 2f + 1f;

		eff.InitEffectLineTop (col, row, wp);

		for (int ind = row; ind >= 0; ind--) {
			wp = getBoardPositionWithColRow(col, ind);
			wp.y -= boardTileHScale;

			eff.addHitList(new EffectLineParam(col, ind, wp));
		}
	}

	private void createEffectSquare(int col, int row, string eventname, UnityEngine.Events.UnityAction action) {
		
		EffectSquareBehaviour eff = EffectController.Instance.retrieveEffectSquareFromPool();
		eff.transform.SetParent (transform);
		eff.transform.localScale = Vector3.one;

		eff.transform.localPosition = getBoardPositionWithColRow(col, row);

		eff.gameObject.SetActive(true);
		eff.InitNew ("3x3activ", 0.6f);
		eff.setEventAction (eventname, action);
	}

	public void removeEffectFromList(EffectBehaviour effect) {
		effectList.Remove (effect);
	}

	private void createEffectComboFusion55(int col, int row) {
		EffectFusion55Behaviour eff = EffectController.Instance.retrieveEffectFusion55FromPool ();
		eff.transform.SetParent (transform);
		eff.transform.localPosition = getBoardPositionWithColRow(col, row);
		eff.gameObject.SetActive(true);

		eff.InitNew (0, col, row);
	}
	
	private void createEffectComboFusion54(int id, int col, int row) {
		EffectFusion54Behaviour eff = EffectController.Instance.retrieveEffectFusion54FromPool ();
		eff.transform.SetParent (transform);
		eff.transform.localPosition = getBoardPositionWithColRow(col, row);
		eff.gameObject.SetActive(true);
		
		eff.InitNew (id, col, row);
	}
	
	private void createEffectComboFusion53(int id, int col, int row) {
		EffectFusion53Behaviour eff = EffectController.Instance.retrieveEffectFusion53FromPool ();
		eff.transform.SetParent (transform);
		eff.transform.localPosition = getBoardPositionWithColRow(col, row);
		eff.gameObject.SetActive(true);
		
		eff.InitNew (id, col, row);
	}
	
	private void createEffectComboFusion5N(int id, int col, int row) {
		EffectFusion5NBehaviour eff = EffectController.Instance.retrieveEffectFusion5NFromPool ();
		eff.transform.SetParent (transform);
		eff.transform.localPosition = getBoardPositionWithColRow(col, row);
		eff.gameObject.SetActive(true);
		
		eff.InitNew (id, col, row);

		// Only the 5N fusion is tracked in effectList, and it keeps the board busy until
		// removeEffectFromList is called.
		effectList.Add (eff);
	}
	
	private EffectCombo34Behaviour createEffectCombo34(int col, int row) {
		EffectCombo34Behaviour eff = EffectController.Instance.retrieveEffectLineVsSquareFromPool ();
		eff.transform.SetParent (transform);
		eff.transform.localPosition = getBoardPositionWithColRow(col, row);
		eff.gameObject.SetActive(true);

		return eff;
	}
	
	private void createEffectComboSpecialLineVsSquareLeftRight(int col, int row, string eventname, UnityEngine.Events.UnityAction action) {
		// The horizontal band effect is centred on the middle column, so it covers the full row
		// width.
		EffectCombo34Behaviour eff = createEffectCombo34 (boardColumn / 2, row);

		eff.InitCombo34LeftRight ();
		eff.setEventAction (eventname, action);
	}
	
	private void createEffectComboSpecialLineVsSquareDownTop(int col, int row, string eventname, UnityEngine.Events.UnityAction action) {
		// The vertical band effect is centred on the middle row.
		EffectCombo34Behaviour eff = createEffectCombo34 (col, boardRow / 2);

		eff.InitCombo34TopDown ();
		eff.setEventAction (eventname, action);
	}
	
	protected void createEffectComboSpecialSquareVsSquare(int col, int row, string eventname, UnityEngine.Events.UnityAction action) {
		EffectSquareBehaviour eff = EffectController.Instance.retrieveEffectSquareFromPool ();
		eff.transform.SetParent (transform);
		eff.transform.localPosition = getBoardPositionWithColRow(col, row);
		eff.gameObject.SetActive(true);
		eff.InitNew ("33x33", 1f);
		eff.setEventAction (eventname, action);
	}
	//=========BOARD EFFECT END============//

	//=========HINT============//

	// enable and set hint anim 
	public void enableHintAnim(int direction, Vector3 boardpos) {
		if (direction == 1)
			hintAnim.transform.localRotation = Quaternion.Euler (0, 0, 90);
		else
			hintAnim.transform.localRotation = Quaternion.Euler (0, 0, 0);

		hintAnim.transform.localPosition = boardpos;

		hintAnim.SetActive (true);
	}

	// disable hint anim
	public void disableHintAnim() {
		hintAnim.SetActive (false);
	}

	// show hint
	public void showHint () {

		// check priority list for highest priority
		if (priorityHintList.Count > 0) {
			currentHintList = priorityHintList;
			activeHintList(currentHintList);

			return;
		}
		
		// random hint
		if (hintDic.Count > 0)
		{
			currentHintList = hintDic[Random.Range(0, hintDic.Count)];
			activeHintList(currentHintList);
		}
	}

	// active hint list
	private void activeHintList(List<BoardObject> list) {
		// A hint needs two candies. Lists that are too short are dropped from the hint pool so
		// they are not picked again.
		if (list == null || list.Count < 2)
		{
			isShowingHint = false;
			hintDic.Remove(list);

			return;
		}
		
		// get candies
		BoardObject candy1 = list[0];
		BoardObject candy2 = list[1];
		
		// if candy is same candy, return
		if (candy1 == candy2)
		{
			
			isShowingHint = false;
			
			hintDic.Remove(list);
			
			return;
		}
		
		// if candies not in a row
		if (candy1.mCol != candy2.mCol && candy1.mRow != candy2.mRow)
		{
			isShowingHint = false;
			
			hintDic.Remove(list);
			
			return;
		}
		
		// if candy1 and candy2 has different row or col, return
		if (candy1.transform.localPosition.x != candy2.transform.localPosition.x &&
		    candy1.transform.localPosition.y != candy2.transform.localPosition.y)
		{
			
			isShowingHint = false;
			
			hintDic.Remove(list);
			
			return;
		}
		
		// show hint
		isShowingHint = true;
		
		if (candy1.mCol == candy2.mCol) {

			// The arrow is placed halfway between the two candies. Direction 2 keeps it unrotated
			// for a vertical pair.
			enableHintAnim(2, (candy1.transform.localPosition + candy2.transform.localPosition) / 2);

			if (candy1.mRow < candy2.mRow)
			{
				candy1.hint("Hint_Down");
				candy2.hint("Hint_Up");
			}
			else
			{
				candy1.hint("Hint_Up");
				candy2.hint("Hint_Down");
			}
		} else if (candy1.mRow == candy2.mRow) {

			enableHintAnim(1, (candy2.transform.localPosition + candy1.transform.localPosition) / 2);

			if (candy1.mCol < candy2.mCol)
			{
				candy1.hint("Hint_Right");
				candy2.hint("Hint_Left");
			}
			else
			{
				candy1.hint("Hint_Left");
				candy2.hint("Hint_Right");
			}
		}
	}
	
	// normalize all candies for hints
	public void normalizeHintCandies() {
		disableHintAnim ();

		// This assumes a hint is showing (isShowingHint), because currentHintList is only set when
		// a hint is chosen.
		for (int i = 0; i < currentHintList.Count; i++) {
			currentHintList[i].normalize();
		}
		
		currentHintList.Clear ();

		// The list is cleared before it is removed, so when it is the shared priority list, later
		// showHint calls skip it.
		hintDic.Remove(currentHintList);

		isShowingHint = false;
	}
	
	// number of hints found on board
	public int getListHintCount() {
		return hintDic.Count;		
	}

	// count all board candies that can make hint
	public void CountAllBoardHintCandy() {
		// clear all list
		hintDic.Clear ();
		priorityHintList.Clear ();
		
		CandyBehaviour candy;
		for (int col = 0; col < boardColumn; col++) {
			for (int row = 0; row < boardRow; row++) {
				candy = getCandyScriptWithColRow(col, row);
				
				// Frozen candies cannot be moved, so they never start a hint.
				if (candy != null && candy.iceCube == null) {
					checkHintCandy(hintDic, candy);
				}
			}
		}
	}

	private bool IsMoveCandyQualifiedForTrackHint(CandyBehaviour candy, int id) {
		return (candy != null && candy.mID == id && !candy.isBlock && candy.iceCube == null);
	}

	private bool IsBufferCandyQualifiedForTrackHint(BoardObject candy) {
		return (candy != null && !candy.isBlock && candy.GetComponent<ISwapable>() != null && candy.iceCube == null);
	}

	private bool IsNormalCandyQualifiedForTrackHint(CandyBehaviour candy, int id) {
		return (candy != null && candy.mID == id && candy.mPow != CandyBehaviour.POWER_SPHERE && candy.iceCube == null);
	}

	private bool trackNormal5Hint(List<List<BoardObject>> hints, CandyBehaviour candy, CandyBehaviour movecandy, BoardObject buffercandy, CandyBehaviour candy1, CandyBehaviour candy2, CandyBehaviour candy3){
		if(IsMoveCandyQualifiedForTrackHint(movecandy, candy.mID)
			&& IsBufferCandyQualifiedForTrackHint(buffercandy)
			&& IsNormalCandyQualifiedForTrackHint(candy1, candy.mID)
				&& IsNormalCandyQualifiedForTrackHint(candy2, candy.mID)
					&& IsNormalCandyQualifiedForTrackHint(candy3, candy.mID)) {
			
			// The hint pair is the candy to move and the cell it swaps with.
			List<BoardObject> boundList = new List<BoardObject>();
			boundList.Add(movecandy);
			boundList.Add(buffercandy);
			hints.Add(boundList);

			return true;
		}

		return false;
	}
	
	private bool trackNormal4Hint(List<List<BoardObject>> hints, CandyBehaviour candy, CandyBehaviour movecandy, BoardObject buffercandy, CandyBehaviour candy1, CandyBehaviour candy2){
		if(IsMoveCandyQualifiedForTrackHint(movecandy, candy.mID)
			&& IsBufferCandyQualifiedForTrackHint(buffercandy)
			&& IsNormalCandyQualifiedForTrackHint(candy1, candy.mID)
			&& IsNormalCandyQualifiedForTrackHint(candy2, candy.mID)) {
			
			List<BoardObject> boundList = new List<BoardObject>();
			boundList.Add(movecandy);
			boundList.Add(buffercandy);
			hints.Add(boundList);
			
			return true;
		}
		
		return false;
	}
	
	private bool trackNormal3Hint(List<List<BoardObject>> hints, CandyBehaviour candy, BoardObject buffercandy, CandyBehaviour candy1, CandyBehaviour candy2){
		// For a plain three, the candy itself moves into the buffer cell next to the two matching
		// candies.
		if (!candy.isBlock && candy.iceCube == null && IsBufferCandyQualifiedForTrackHint(buffercandy)
			&& IsNormalCandyQualifiedForTrackHint(candy1, candy.mID)
		    && IsNormalCandyQualifiedForTrackHint(candy2, candy.mID)) {
			
			List<BoardObject> boundList = new List<BoardObject>();
			boundList.Add(candy);
			boundList.Add(buffercandy);
			hints.Add(boundList);
			
			return true;
		}
		
		return false;
	}
	
	private bool trackNormal3WithMoveHint(List<List<BoardObject>> hints, CandyBehaviour candy, CandyBehaviour movecandy, BoardObject buffercandy, CandyBehaviour candy1){
		if (IsMoveCandyQualifiedForTrackHint(movecandy, candy.mID) && IsBufferCandyQualifiedForTrackHint(buffercandy)
			&& IsNormalCandyQualifiedForTrackHint(candy1, candy.mID)) {
			
			List<BoardObject> boundList = new List<BoardObject>();
			boundList.Add(movecandy);
			boundList.Add(buffercandy);
			hints.Add(boundList);
			
			return true;
		}
		
		return false;
	}
	
	private bool trackSpecialHint(List<List<BoardObject>> hints, CandyBehaviour candy, CandyBehaviour candy1){
		// A line-or-better special next to another special counts as a special combo hint.
		if (!candy1.isBlock && candy1.mPow >= CandyBehaviour.POWER_LINE && candy1.iceCube == null
			&& !candy.isBlock && candy.iceCube == null) {
			
			List<BoardObject> boundList = new List<BoardObject>();
			boundList.Add(candy1);
			boundList.Add(candy);
			hints.Add(boundList);
			
			return true;
		}
		
		return false;
	}
	
	private bool trackPriorityHint(CandyBehaviour candy, CandyBehaviour candy1){
		if (!candy1.isBlock && candy1.iceCube == null
			&& !candy.isBlock && candy.iceCube == null) {
			
			priorityHintList.Add(candy1);
			priorityHintList.Add(candy);
			
			return true;
		}
		
		return false;
	}
	
	private bool checkSphereHint(List<List<BoardObject>> hints, CandyBehaviour candy, int col, int row){
		CandyBehaviour candy1;
		BoardObject buffercandy;
		CandyBehaviour moveCandy;
		CandyBehaviour candy2;
		CandyBehaviour candy3;
		
		// edit row
		candy1 = getCandyScriptWithColRowEnsure(col + 1, row);
		// The buffer is the cell the moving candy will fill. Here it sits in the middle of five,
		// between candy1 and candy2, and candy3 extends the run.
		buffercandy = getBoardObjectSwapable(col + 2, row);
		candy2 = getCandyScriptWithColRowEnsure(col + 3, row);
		candy3 = getCandyScriptWithColRowEnsure(col + 4, row);
		
		moveCandy = getCandyScriptWithColRowEnsure(col + 2, row - 1);
		if (trackNormal5Hint (hints, candy, moveCandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}
		
		moveCandy = getCandyScriptWithColRowEnsure(col + 2, row + 1);
		if (trackNormal5Hint (hints, candy, moveCandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}
		
		// edit col
		candy1 = getCandyScriptWithColRowEnsure(col, row + 1);
		buffercandy = getBoardObjectSwapable(col, row + 2);
		candy2 = getCandyScriptWithColRowEnsure(col, row + 3);
		candy3 = getCandyScriptWithColRowEnsure(col, row + 4);
			
		moveCandy = getCandyScriptWithColRowEnsure(col - 1, row + 2);
		if (trackNormal5Hint (hints, candy, moveCandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}
		
		moveCandy = getCandyScriptWithColRowEnsure(col + 1, row + 2);
		if (trackNormal5Hint (hints, candy, moveCandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}
		return false;
	}
	
	private bool checkSquareHint(List<List<BoardObject>> hints, CandyBehaviour candy, int col, int row){
		
		CandyBehaviour candy1;
		BoardObject buffercandy;
		CandyBehaviour movecandy;
		CandyBehaviour candy2;
		CandyBehaviour candy3;
		
		candy1 = getCandyScriptWithColRowEnsure(col + 1, row);
		buffercandy = getBoardObjectSwapable(col + 2, row);
		// Square patterns look for an L or T shape. candy2 and candy3 form the arm, and the move
		// candy fills the corner or joint.
		candy2 = getCandyScriptWithColRowEnsure(col + 2, row - 1);
		candy3 = getCandyScriptWithColRowEnsure(col + 2, row - 2);
		
		movecandy = getCandyScriptWithColRowEnsure(col + 3, row);
		if (trackNormal5Hint (hints, candy, movecandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}
		
		movecandy = getCandyScriptWithColRowEnsure(col + 2, row + 1);
		if (trackNormal5Hint (hints, candy, movecandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}
		
		candy1 = getCandyScriptWithColRowEnsure(col - 1, row);
		buffercandy = getBoardObjectSwapable(col - 2, row);
		candy2 = getCandyScriptWithColRowEnsure(col - 2, row - 1);
		candy3 = getCandyScriptWithColRowEnsure(col - 2, row - 2);

		movecandy = getCandyScriptWithColRowEnsure(col - 3, row);
		if (trackNormal5Hint (hints, candy, movecandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}

		movecandy = getCandyScriptWithColRowEnsure(col - 2, row + 1);
		if (trackNormal5Hint (hints, candy, movecandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}
		
		candy1 = getCandyScriptWithColRowEnsure(col - 1, row);
		buffercandy = getBoardObjectSwapable (col - 2, row);
		candy2 = getCandyScriptWithColRowEnsure(col - 2, row + 1);
		candy3 = getCandyScriptWithColRowEnsure(col - 2, row + 2);

		movecandy = getCandyScriptWithColRowEnsure(col - 3, row);
		if (trackNormal5Hint (hints, candy, movecandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}

		movecandy = getCandyScriptWithColRowEnsure(col - 2, row - 1);
		if (trackNormal5Hint (hints, candy, movecandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}
		
		candy1 = getCandyScriptWithColRowEnsure(col + 1, row);
		buffercandy = getBoardObjectSwapable (col + 2, row);
		candy2 = getCandyScriptWithColRowEnsure(col + 2, row + 1);
		candy3 = getCandyScriptWithColRowEnsure(col + 2, row + 2);
		
		movecandy = getCandyScriptWithColRowEnsure(col + 3, row);
		if (trackNormal5Hint (hints, candy, movecandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}
		
		movecandy = getCandyScriptWithColRowEnsure(col + 2, row - 1);
		if (trackNormal5Hint (hints, candy, movecandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}

		candy1 = getCandyScriptWithColRowEnsure(col + 1, row);
		buffercandy = getBoardObjectSwapable (col + 2, row);
		candy2 = getCandyScriptWithColRowEnsure(col + 2, row - 1);
		candy3 = getCandyScriptWithColRowEnsure(col + 2, row + 1);

		movecandy = getCandyScriptWithColRowEnsure(col + 3, row);
		if (trackNormal5Hint (hints, candy, movecandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}

		candy1 = getCandyScriptWithColRowEnsure(col, row + 1);
		buffercandy = getBoardObjectSwapable (col, row + 2);
		candy2 = getCandyScriptWithColRowEnsure(col + 1, row + 2);
		candy3 = getCandyScriptWithColRowEnsure(col - 1, row + 2);

		movecandy = getCandyScriptWithColRowEnsure(col, row + 3);
		if (trackNormal5Hint (hints, candy, movecandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}
		
		candy1 = getCandyScriptWithColRowEnsure(col - 1, row);
		buffercandy = getBoardObjectSwapable (col - 2, row);
		candy2 = getCandyScriptWithColRowEnsure(col - 2, row - 1);
		candy3 = getCandyScriptWithColRowEnsure(col - 2, row + 1);
		
		movecandy = getCandyScriptWithColRowEnsure(col - 3, row);
		if (trackNormal5Hint (hints, candy, movecandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}

		candy1 = getCandyScriptWithColRowEnsure(col, row - 1);
		buffercandy = getBoardObjectSwapable (col, row - 2);
		candy2 = getCandyScriptWithColRowEnsure(col - 1, row - 2);
		candy3 = getCandyScriptWithColRowEnsure(col + 1, row - 2);
		
		movecandy = getCandyScriptWithColRowEnsure(col, row - 3);
		if (trackNormal5Hint (hints, candy, movecandy, buffercandy, candy1, candy2, candy3)) {
			return true;
		}
		
		return false;
	}
	
	private bool checkLineHint(List<List<BoardObject>> hints, CandyBehaviour candy, int col, int row){
		
		BoardObject buffercandy;
		CandyBehaviour candy1;
		CandyBehaviour candy2;
		CandyBehaviour movecandy;
		
		buffercandy = getBoardObjectSwapable(col + 1, row);
		candy1 = getCandyScriptWithColRowEnsure(col + 2, row);
		candy2 = getCandyScriptWithColRowEnsure(col + 3, row);
		
		movecandy = getCandyScriptWithColRowEnsure(col + 1, row - 1);
		if (trackNormal4Hint (hints, candy, movecandy, buffercandy, candy1, candy2)) {
			return true;
		}
		
		movecandy = getCandyScriptWithColRowEnsure(col + 1, row + 1);
		if (trackNormal4Hint (hints, candy, movecandy, buffercandy, candy1, candy2)) {
			return true;
		}
		
		buffercandy = getBoardObjectSwapable(col, row + 1);
		candy1 = getCandyScriptWithColRowEnsure(col, row + 2);
		candy2 = getCandyScriptWithColRowEnsure(col, row + 3);
		
		movecandy = getCandyScriptWithColRowEnsure(col - 1, row + 1);
		if (trackNormal4Hint (hints, candy, movecandy, buffercandy, candy1, candy2)) {
			return true;
		}
		
		movecandy = getCandyScriptWithColRowEnsure(col + 1, row + 1);
		if (trackNormal4Hint (hints, candy, movecandy, buffercandy, candy1, candy2)) {
			return true;
		}
		
		buffercandy = getBoardObjectSwapable(col - 1, row);
		candy1 = getCandyScriptWithColRowEnsure(col - 2, row);
		candy2 = getCandyScriptWithColRowEnsure(col - 3, row);
		
		movecandy = getCandyScriptWithColRowEnsure(col - 1, row - 1);
		if (trackNormal4Hint (hints, candy, movecandy, buffercandy, candy1, candy2)) {
			return true;
		}
		
		movecandy = getCandyScriptWithColRowEnsure(col - 1, row + 1);
		if (trackNormal4Hint (hints, candy, movecandy, buffercandy, candy1, candy2)) {
			return true;
		}
		
		buffercandy = getBoardObjectSwapable(col, row - 1);
		candy1 = getCandyScriptWithColRowEnsure(col, row - 2);
		candy2 = getCandyScriptWithColRowEnsure(col, row - 3);
		
		movecandy = getCandyScriptWithColRowEnsure(col - 1, row - 1);
		if (trackNormal4Hint (hints, candy, movecandy, buffercandy, candy1, candy2)) {
			return true;
		}
		
		movecandy = getCandyScriptWithColRowEnsure(col + 1, row - 1);
		if (trackNormal4Hint (hints, candy, movecandy, buffercandy, candy1, candy2)) {
			return true;
		}

		return false;
	}
	
	private void checkNormalHint(List<List<BoardObject>> hints, CandyBehaviour candy, int col, int row){
		
		BoardObject buffercandy;
		CandyBehaviour candy1;
		CandyBehaviour candy2;
		CandyBehaviour movecandy;
		
		// check move left and up
		buffercandy = getBoardObjectSwapable(col + 1, row);
		candy1 = getCandyScriptWithColRowEnsure(col + 2, row);
		candy2 = getCandyScriptWithColRowEnsure(col + 3, row);
		
		if (trackNormal3Hint (hints, candy, buffercandy, candy1, candy2)) {
			return;
		}
		
		buffercandy = getBoardObjectSwapable(col, row + 1);
		candy1 = getCandyScriptWithColRowEnsure(col, row + 2);
		candy2 = getCandyScriptWithColRowEnsure(col, row + 3);
		
		if (trackNormal3Hint (hints, candy, buffercandy, candy1, candy2))
		{
			return;
		}
		
		// check move right and down
		buffercandy = getBoardObjectSwapable(col - 1, row);
		candy1 = getCandyScriptWithColRowEnsure(col - 2, row);
		candy2 = getCandyScriptWithColRowEnsure(col - 3, row);
		
		if (trackNormal3Hint (hints, candy, buffercandy, candy1, candy2))
		{
			return;
		}
		
		buffercandy = getBoardObjectSwapable(col, row - 1);
		candy1 = getCandyScriptWithColRowEnsure(col, row - 2);
		candy2 = getCandyScriptWithColRowEnsure(col, row - 3);
		
		if (trackNormal3Hint (hints, candy, buffercandy, candy1, candy2)) {
			return;
		}

		// check cross position
		buffercandy = getBoardObjectSwapable(col + 1, row);
		candy1 = getCandyScriptWithColRowEnsure(col + 2, row);
		movecandy = getCandyScriptWithColRowEnsure(col + 1, row - 1);
		
		if (trackNormal3WithMoveHint (hints, candy, movecandy, buffercandy, candy1))
		{
			return;
		}
		
		movecandy = getCandyScriptWithColRowEnsure(col + 1, row + 1);
		
		if (trackNormal3WithMoveHint (hints, candy, movecandy, buffercandy, candy1))
		{
			return;
		}
		
		buffercandy = getBoardObjectSwapable(col, row + 1);
		candy1 = getCandyScriptWithColRowEnsure(col, row + 2);
		movecandy = getCandyScriptWithColRowEnsure(col + 1, row + 1);
		
		if (trackNormal3WithMoveHint (hints, candy, movecandy, buffercandy, candy1))
		{
			return;
		}
		
		movecandy = getCandyScriptWithColRowEnsure(col - 1, row + 1);
		
		if (trackNormal3WithMoveHint (hints, candy, movecandy, buffercandy, candy1)) {
			return;
		}

		// check down to up and left to right
		buffercandy = getBoardObjectSwapable(col, row + 1);
		candy1 = getCandyScriptWithColRowEnsure(col - 1, row + 1);
		candy2 = getCandyScriptWithColRowEnsure(col - 2, row + 1);

		if (trackNormal3Hint (hints, candy, buffercandy, candy1, candy2))
		{
			return;
		}

		candy1 = getCandyScriptWithColRowEnsure(col + 1, row + 1);
		candy2 = getCandyScriptWithColRowEnsure(col + 2, row + 1);

		if (trackNormal3Hint (hints, candy, buffercandy, candy1, candy2)) {
			return;
		}

		// check up to down and right to left
		buffercandy = getBoardObjectSwapable(col - 1, row);
		candy1 = getCandyScriptWithColRowEnsure(col - 1, row - 1);
		candy2 = getCandyScriptWithColRowEnsure(col - 1, row - 2);

		if (trackNormal3Hint (hints, candy, buffercandy, candy1, candy2))
		{
			return;
		}
		
		candy1 = getCandyScriptWithColRowEnsure(col - 1, row + 1);
		candy2 = getCandyScriptWithColRowEnsure(col - 1, row + 2);

		if (trackNormal3Hint (hints, candy, buffercandy, candy1, candy2)) {
			return;
		}

		// check right to left and up to down
		buffercandy = getBoardObjectSwapable(col, row - 1);
		candy1 = getCandyScriptWithColRowEnsure(col - 1, row - 1);
		candy2 = getCandyScriptWithColRowEnsure(col - 2, row - 1);

		if (trackNormal3Hint (hints, candy, buffercandy, candy1, candy2))
		{
			return;
		}
		
		candy1 = getCandyScriptWithColRowEnsure(col + 1, row - 1);
		candy2 = getCandyScriptWithColRowEnsure(col + 2, row - 1);

		if (trackNormal3Hint (hints, candy, buffercandy, candy1, candy2)) {
			return;
		}

		// check left to right and down to up
		buffercandy = getBoardObjectSwapable(col + 1, row);
		candy1 = getCandyScriptWithColRowEnsure(col + 1, row - 1);
		candy2 = getCandyScriptWithColRowEnsure(col + 1, row - 2);

		if (trackNormal3Hint (hints, candy, buffercandy, candy1, candy2))
		{
			return;
		}
		
		candy1 = getCandyScriptWithColRowEnsure(col + 1, row + 1);
		candy2 = getCandyScriptWithColRowEnsure(col + 1, row + 2);

		if (trackNormal3Hint (hints, candy, buffercandy, candy1, candy2)) {
			return;
		}
	}

	private bool checkSpecialHint(List<List<BoardObject>> hints, List<BoardObject> prioritylist, CandyBehaviour candy, int col, int row) {
		CandyBehaviour candy1 = getCandyScriptWithColRowEnsure(col, row);
		
		if (candy1 == null) return false;
		
		if (candy.mPow == CandyBehaviour.POWER_SPHERE) {
			// Only the first sphere found is kept as the priority hint, and the priority list
			// holds a single pair.
			if (priorityHintList.Count == 0 && trackPriorityHint(candy, candy1))
			{
				return true;
			}
		}
		
		if (candy1.mPow >= CandyBehaviour.POWER_LINE && trackSpecialHint(hints, candy, candy1)) {
			return true;
		}

		return false;
	}

	// check all hint for candy
	private void checkHintCandy(List<List<BoardObject>> hints, CandyBehaviour candy) {
		
		int col = candy.mCol;
		int row = candy.mRow;
		
		// check for special candy
		if (candy.mPow >= CandyBehaviour.POWER_LINE) {
			if (checkSpecialHint(hints, priorityHintList, candy, col + 1, row)) {
				return;
			}
			
			if (checkSpecialHint(hints, priorityHintList, candy, col, row + 1)) {
				return;
			}
			
			if (checkSpecialHint(hints, priorityHintList, candy, col - 1, row)) {
				return;
			}
			
			if (checkSpecialHint(hints, priorityHintList, candy, col, row - 1)) {
				return;
			}
		}
		
		// check for move to sphere candy
		if (checkSphereHint(hints, candy, col, row)) {
			return;
		}
		
		// check for move to square candy
		if (checkSquareHint(hints, candy, col, row)) {
			return;
		}
		
		// check for move to line, candy
		if (checkLineHint(hints, candy, col, row)) {
			return;
		}
		
		// check for normal hint, candy
		checkNormalHint(hints, candy, col, row);
	}
	//=========HINT END============//

	//=========MATCH THREE============//
	// count all candies in board that can make match three
	public int getMatchThreeDicCount() {
		return matchThreeDic.Count;		
	}
	
	public void clearMatchThreeDic() {
		matchThreeDic.Clear ();
	}
	
	public void CountAllBoardHaveMatchThree() {
		CandyBehaviour candy;
		for (int col = 0; col < boardColumn; col++) {
			for (int row = 0; row < boardRow; row++) {
				candy = getCandyScriptWithColRowEnsure(col, row);
				
				// Spheres have no colour to match, so they are skipped as a base.
				if (candy != null && candy.iceCube == null && candy.mPow != CandyBehaviour.POWER_SPHERE) {
					CountCandyHaveMatchThree(matchThreeDic, candy);
				}
			}
		}
		
		//sort descending
		GameUtils.sortArrayListAtFirst (matchThreeDic);
	}

	private void CountCandyHaveMatchThree(List<ArrayList> dic, CandyBehaviour candy) {
		checkAroundCandy(candy, boundcandyDicLeft, boundcandyDicRight, boundcandyDicTop, boundcandyDicDown);
		checkMatchCandy(dic, candy, boundcandyDicLeft, boundcandyDicRight, boundcandyDicTop, boundcandyDicDown);
	}

	// count all candies in board that can make match three after swap candy
	public void CountSwapCandyHaveMatchThree() {
		
		if (startObject.tag == "candy") {
			// The cast is valid only because the "candy" tag is checked first. Objects with other
			// tags are skipped here.
			CandyBehaviour candy = (CandyBehaviour)startObject;
			// The priority flag makes deployMatchThreeCandy keep the swapped candy as the centre
			// of the special candy, instead of picking the middle of the group.
			candy.priority = true;
			CountSwapCandyHaveMatchThree(matchThreeDic, candy);
		}
		
		if (endObject.tag == "candy") {
			CandyBehaviour candy = (CandyBehaviour)endObject;
			candy.priority = true;
			CountSwapCandyHaveMatchThree(matchThreeDic, candy);
		}
			
		// sort descending
		GameUtils.sortArrayListAtFirst (matchThreeDic);
	}
	
	private void CountSwapCandyHaveMatchThree(List<ArrayList> dic, CandyBehaviour candy) {
		checkAroundCandy(candy, boundcandyDicLeft, boundcandyDicRight, boundcandyDicTop, boundcandyDicDown);
		checkMatchSwapCandy(dic, candy, boundcandyDicLeft, boundcandyDicRight, boundcandyDicTop, boundcandyDicDown);
	}

	/// <summary>
	/// A sphere, a frozen candy or a candy not at rest breaks a run, so moving or exploding candies
	/// never join a match.
	/// </summary>
	private bool IsCandyQualifiedForCheck(CandyBehaviour candy, int id) {
		return (candy != null && candy.mID == id && candy.mPow != CandyBehaviour.POWER_SPHERE && candy.IsInNormalState() && candy.iceCube == null);
	}

	// detect candies around a candy
	private void checkAroundCandy(CandyBehaviour candy, ArrayList left, ArrayList right, ArrayList top, ArrayList down) {
		// The four shared lists are cleared and refilled on every call. Callers must use them
		// before the next call.
		left.Clear ();
		int col = candy.mCol - 1;
		// Each direction counts consecutive same-colour candies, stopping at the first gap or
		// non-qualifying cell.
		while (col >= 0) {
			CandyBehaviour candysc = getCandyScriptWithColRow(col, candy.mRow);
			if (IsCandyQualifiedForCheck(candysc, candy.mID)) {
				left.Add(candysc);
			} else {
				break;
			}
			col--;
		}
		
		right.Clear ();
		col = candy.mCol + 1;
		while (col < boardColumn) {
			CandyBehaviour candysc = getCandyScriptWithColRow(col, candy.mRow);
			if (IsCandyQualifiedForCheck(candysc, candy.mID)) {
				right.Add(candysc);
			} else {
				break;
			}
			col++;
		}
		
		top.Clear ();
		int row = candy.mRow - 1;
		while (row >= 0) {
			CandyBehaviour candysc = getCandyScriptWithColRow(candy.mCol, row);
			if (IsCandyQualifiedForCheck(candysc, candy.mID)) {
				top.Add(candysc);
			} else {
				break;
			}
			row--;
		}
		
		down.Clear ();
		row = candy.mRow + 1;
		while (row < boardRow) {
			CandyBehaviour candysc = getCandyScriptWithColRow(candy.mCol, row);
			if (IsCandyQualifiedForCheck(candysc, candy.mID)) {
				down.Add(candysc);
			} else {
				break;
			}
			row++;
		}
	}
	
	// check candy can be in match three bound
	private void checkMatchCandy(List<ArrayList> matchthree, CandyBehaviour candy, ArrayList left, ArrayList right, ArrayList top, ArrayList down) {
		// Entry 0 of every group is the special type it would create, and entry 1 is the base
		// candy. The deploy, unify and intersect code all rely on this layout.
		ArrayList boundList = new ArrayList ();
		
		// collect for special explode candy phase 1
		// make sphere candy
		if (right.Count >= 4) {
			boundList.Add(5); // collect type sphere
			boundList.Add(candy); // collect base candy
			
			for (int i = 0 ; i < 4; i++) {
				boundList.Add(right[i]); // collect candy
			}
			
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (down.Count >= 4) {
			boundList.Add(5); // collect type sphere
			boundList.Add(candy); // collect base candy
			
			for (int i = 0 ; i < 4; i++) {
				boundList.Add(down[i]); // collect candy
			}
			
			addToMatchThreeCandyDic(matchthree, boundList);
		}
		
		// collect for special explode candy phase 2
		// make square candy
		boundList = new ArrayList ();
		boundList.Add(4); // collect type square
		boundList.Add(candy); // collect base candy
		
		if (left.Count >= 2 && top.Count >= 2) {
			boundList.Add(left[0]); // collect candy
			boundList.Add(left[1]); // collect candy
			boundList.Add(top[0]); // collect candy
			boundList.Add(top[1]); // collect candy
			
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (left.Count >= 2 && down.Count >= 2) {
			boundList.Add(left[0]); // collect candy
			boundList.Add(left[1]); // collect candy
			boundList.Add(down[0]); // collect candy
			boundList.Add(down[1]); // collect candy
			
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (right.Count >= 2 && top.Count >= 2) {
			boundList.Add(right[0]); // collect candy
			boundList.Add(right[1]); // collect candy
			boundList.Add(top[0]); // collect candy
			boundList.Add(top[1]); // collect candy
			
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (right.Count >= 2 && down.Count >= 2) {
			boundList.Add(right[0]); // collect candy
			boundList.Add(right[1]); // collect candy
			boundList.Add(down[0]); // collect candy
			boundList.Add(down[1]); // collect candy
			
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (left.Count >= 1 && right.Count >= 1 && top.Count >= 2) {
			boundList.Add(left[0]); // collect candy
			boundList.Add(top[0]); // collect candy
			boundList.Add(top[1]); // collect candy
			boundList.Add(right[0]); // collect candy
			
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (left.Count >= 1 && right.Count >= 1 && down.Count >= 2) {
			boundList.Add(left[0]); // collect candy
			boundList.Add(down[0]); // collect candy
			boundList.Add(down[1]); // collect candy
			boundList.Add(right[0]); // collect candy
			
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (top.Count >= 1 && down.Count >= 1 && left.Count >= 2) {
			boundList.Add(top[0]); // collect candy
			boundList.Add(left[0]); // collect candy
			boundList.Add(left[1]); // collect candy
			boundList.Add(down[0]); // collect candy
			
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (top.Count >= 1 && down.Count >= 1 && right.Count >= 2) {
			boundList.Add(top[0]); // collect candy
			boundList.Add(right[0]); // collect candy
			boundList.Add(right[1]); // collect candy
			boundList.Add(down[0]); // collect candy
			
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (left.Count >= 1 && right.Count >= 1 && down.Count >= 1 && top.Count >= 1) {
			boundList.Add(left[0]); // collect candy
			boundList.Add(down[0]); // collect candy
			boundList.Add(top[0]); // collect candy
			boundList.Add(right[0]); // collect candy
			
			addToMatchThreeCandyDic(matchthree, boundList);
		}
		
		// collect for special explode candy phase 3
		// make line candy
		boundList = new ArrayList ();
		// An exact count is used here rather than >=. A run with four or more further candies was
		// already taken as a sphere, so it does not also become a line.
		if (right.Count == 3) {
			// Marker 3 comes from a horizontal run and marker 2 from a vertical run. unifyFinish
			// and reveal receive this value as the special type.
			boundList.Add(3); // collect base candy
			boundList.Add(candy); // collect base candy

			for (int i = 0; i < 3; i++) {
				boundList.Add(right[i]); // collect candy
			}
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (down.Count == 3) {
			boundList.Add(2); // collect base candy
			boundList.Add(candy); // collect base candy
			
			for (int i = 0; i < 3; i++) {
				boundList.Add(down[i]); // collect candy
			}
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (right.Count == 2) {
			// Marker 1 means a plain match of three. deployMatchThreeCandy deploys any type of 1
			// or less as a normal explode, with no special candy.
			boundList.Add(1); // collect base candy
			boundList.Add(candy); // collect base candy
			
			for (int i = 0; i < 2; i++) {
				boundList.Add(right[i]); // collect candy
			}
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (down.Count == 2) {
			boundList.Add(1); // collect base candy
			boundList.Add(candy); // collect base candy
			
			for (int i = 0; i < 2; i++) {
				boundList.Add(down[i]); // collect candy
			}
			addToMatchThreeCandyDic(matchthree, boundList);
		}
	}
	
	// check candy can be in match three bound after swap
	private void checkMatchSwapCandy(List<ArrayList> matchthree, CandyBehaviour candy, ArrayList left, ArrayList right, ArrayList top, ArrayList down) {
		ArrayList boundList = new ArrayList ();
		
		// collect for special explode candy phase 1
		// make sphere candy
		if (left.Count == 2 && right.Count == 2) {
			boundList.Add(5); // collect type sphere
			boundList.Add(candy); // collect base candy
			
			int i;
			for (i = 0; i < left.Count; i++) {
				boundList.Add(left[i]); // collect candy
			}
			
			for (i = 0; i < right.Count; i++) {
				boundList.Add(right[i]); // collect candy
			}
			
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (top.Count == 2 && down.Count == 2) {
			boundList.Add(5); // collect type sphere
			boundList.Add(candy); // collect base candy
			
			int i;
			for (i = 0; i < top.Count; i++) {
				boundList.Add(top[i]); // collect candy
			}
			
			for (i = 0; i < down.Count; i++) {
				boundList.Add(down[i]); // collect candy
			}
			
			addToMatchThreeCandyDic(matchthree, boundList);
		}
		// collect for special explode candy phase 2
		// make square candy
		else if (left.Count >= 2 && top.Count >= 2) {
			boundList.Add(4); // collect type square
			boundList.Add(candy); // collect base candy
			boundList.Add(left[0]); // collect candy
			boundList.Add(left[1]); // collect candy
			boundList.Add(top[0]); // collect candy
			boundList.Add(top[1]); // collect candy

			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (left.Count >= 2 && down.Count >= 2) {
			boundList.Add(4); // collect type square
			boundList.Add(candy); // collect base candy
			boundList.Add(left[0]); // collect candy
			boundList.Add(left[1]); // collect candy
			boundList.Add(down[0]); // collect candy
			boundList.Add(down[1]); // collect candy

			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (right.Count >= 2 && top.Count >= 2) {
			boundList.Add(4); // collect type square
			boundList.Add(candy); // collect base candy
			boundList.Add(right[0]); // collect candy
			boundList.Add(right[1]); // collect candy
			boundList.Add(top[0]); // collect candy
			boundList.Add(top[1]); // collect candy

			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (right.Count >= 2 && down.Count >= 2) {
			boundList.Add(4); // collect type square
			boundList.Add(candy); // collect base candy
			boundList.Add(right[0]); // collect candy
			boundList.Add(right[1]); // collect candy
			boundList.Add(down[0]); // collect candy
			boundList.Add(down[1]); // collect candy

			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (left.Count >= 1 && right.Count >= 1 && top.Count >= 2) {
			boundList.Add(4); // collect type square
			boundList.Add(candy); // collect base candy
			boundList.Add(left[0]); // collect candy
			boundList.Add(top[0]); // collect candy
			boundList.Add(top[1]); // collect candy
			boundList.Add(right[0]); // collect candy
			
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (left.Count >= 1 && right.Count >= 1 && down.Count >= 2) {
			boundList.Add(4); // collect type square
			boundList.Add(candy); // collect base candy
			boundList.Add(left[0]); // collect candy
			boundList.Add(down[0]); // collect candy
			boundList.Add(down[1]); // collect candy
			boundList.Add(right[0]); // collect candy
			
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (top.Count >= 1 && down.Count >= 1 && left.Count >= 2) {
			boundList.Add(4); // collect type square
			boundList.Add(candy); // collect base candy
			boundList.Add(top[0]); // collect candy
			boundList.Add(left[0]); // collect candy
			boundList.Add(left[1]); // collect candy
			boundList.Add(down[0]); // collect candy
			
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if (top.Count >= 1 && down.Count >= 1 && right.Count >= 2) {
			boundList.Add(4); // collect type square
			boundList.Add(candy); // collect base candy
			boundList.Add(top[0]); // collect candy
			boundList.Add(right[0]); // collect candy
			boundList.Add(right[1]); // collect candy
			boundList.Add(down[0]); // collect candy
			
			addToMatchThreeCandyDic(matchthree, boundList);
		}
		// collect for special explode candy phase 3
		// make line candy
		else if ((left.Count == 2 && right.Count == 1) || (left.Count == 1 && right.Count == 2)) {
			boundList.Add(3); // collect base candy
			boundList.Add(candy); // collect base candy
			
			int i;
			for (i = 0; i < left.Count; i++) {
				boundList.Add(left[i]); // collect candy
			}
			
			for (i = 0; i < right.Count; i++) {
				boundList.Add(right[i]); // collect candy
			}
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if ((top.Count == 2 && down.Count == 1) || (top.Count == 1 && down.Count == 2)) {
			boundList.Add(2); // collect base candy
			boundList.Add(candy); // collect base candy
			
			int i;
			for (i = 0; i < top.Count; i++) {
				boundList.Add(top[i]); // collect candy
			}
			
			for (i = 0; i < down.Count; i++) {
				boundList.Add(down[i]); // collect candy
			}
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if ((left.Count == 1 && right.Count == 1)
			|| (left.Count == 0 && right.Count == 2)
				|| (left.Count == 2 && right.Count == 0)) {
			boundList.Add(1); // collect base candy
			boundList.Add(candy); // collect base candy
			
			int i;
			for (i = 0; i < left.Count; i++) {
				boundList.Add(left[i]); // collect candy
			}
			
			for (i = 0; i < right.Count; i++) {
				boundList.Add(right[i]); // collect candy
			}
			addToMatchThreeCandyDic(matchthree, boundList);
		} else if ((top.Count == 1 && down.Count == 1)
			|| (top.Count == 0 && down.Count == 2)
				|| (top.Count == 2 && down.Count == 0)) {
			boundList.Add(1); // collect base candy
			boundList.Add(candy); // collect base candy
			
			int i;
			for (i = 0; i < top.Count; i++) {
				boundList.Add(top[i]); // collect candy
			}
			
			for (i = 0; i < down.Count; i++) {
				boundList.Add(down[i]); // collect candy
			}
			addToMatchThreeCandyDic(matchthree, boundList);
		}
	}
	
	// check if 2 lists have intersect candy
	private bool isListCandyIntersect(ArrayList list1,
	                                  int fromindex1,
	                                  ArrayList list2,
	                                  int fromindex2) {
		int i, j;
		for (i = fromindex1; i < list1.Count; i++) {
			for (j = fromindex2; j < list2.Count; j++) {
				if (((CandyBehaviour)list1[i]).gameObject.GetInstanceID () == ((CandyBehaviour)list2[j]).gameObject.GetInstanceID ()) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	// add bound list to match three dictionary
	private void addToMatchThreeCandyDic(List<ArrayList> dic, ArrayList boundList) {
		bool isAdd = true;
		foreach (ArrayList li in dic) {
			// check if boundList has intersect with listCandy in the list
			// if has intersect, choose bigger one
			if (isListCandyIntersect(li, 1, boundList, 1)) {
				// When two groups overlap, the larger one wins. For example, a 6-entry square
				// group (marker, base and four candies) replaces a 4-entry line group (marker,
				// base and two candies) that shares a candy.
				if (boundList.Count > li.Count) {
					// The method returns right after this replacement, so the foreach never
					// continues over the modified list. Continuing after the Remove/Add would
					// throw in the enumerator.
					dic.RemoveAt (dic.IndexOf (li));
					dic.Add (boundList);
					return;
				} else {
					isAdd = false;
				}
				
				// Only the first overlapping group is considered. A new list that overlaps two
				// groups is judged against the first one found.
				break;
			}
		}
		
		if (isAdd) {
			dic.Add (boundList);
		}
	}
	//=========MATCH THREE END============//
	
	//=========SWAP============//
	
	// deploy match three candies from match three dictionary
	private bool IsCandyQualifiedForDeploy(CandyBehaviour candy) {
		return (candy != null && candy.gameObject.activeSelf && candy.iceCube == null);
	}

	private bool IsListQualifiedForDeploy(ArrayList list) {
		for (int i = 1; i < list.Count; i++) {
			
			if (!IsCandyQualifiedForDeploy((CandyBehaviour)list[i])) {
				return false;
			}
		}
			
		return true;
	}

	public void applyMatchThreeCandyDic() {
		// Each pass applies "i--, i++", which leaves i unchanged, so i stays 0. Every pass handles
		// the first entry and removes it, until the list is empty. Removing inside the loop is
		// safe only because the index never moves forward.
		for (int i = 0; i < matchThreeDic.Count; i--, i++) {
			
			if (IsListQualifiedForDeploy(matchThreeDic[i])) {
				deployMatchThreeCandy (matchThreeDic [i]);
			}
			
			// The entry is removed whether or not it was deployed. A list whose candies went
			// inactive, or gained an ice cube, is dropped silently rather than kept for a later
			// pass.
			matchThreeDic.RemoveAt(i);
		}
	}

	// deploy a match three
	private void deployMatchThreeCandy(ArrayList boundlist) {
		// calcalute score for this match
		int score = (int) ((gameModel.BASIC_POINT + PlayerData.Current.upgradePoint + this.chainreward) * (boundlist.Count - 1) * PlayerData.Current.buff);
		
		int specialTypeInList = (int)boundlist[0];

		int midInd = 1;
		CandyBehaviour candy = (CandyBehaviour) boundlist[midInd];

		// if there are no candy selected for swap
		// random to select the candy to computate the deployment
		if (candy.priority == false) {
			
			// recheck candy id
			if (specialTypeInList != CandyBehaviour.POWER_SQUARE) {
				// For a 6-entry sphere group this picks index 3, the middle candy of the five.
				midInd = boundlist.Count / 2;
				candy = (CandyBehaviour) boundlist[midInd];
			}
			
			// if the candy is a block, get another candy
			if (candy.isBlock) {
				candy = null;
				
				midInd = 1;
				while (midInd < boundlist.Count) {
					CandyBehaviour cand = (CandyBehaviour) boundlist[midInd];
					
					if (!cand.isBlock) {
						candy = cand;
						break;
					}
					midInd++;
				}
			}
		}
		
		// if candy is not null
		// apply unify deployment for special candy which will be generate
		if (candy != null && specialTypeInList > 1) {
			
			deployUnifyList(boundlist, candy, midInd, score, specialTypeInList);
		} else {
			
			// if selected candy is null, apply normal deployment
			deployNormalList(boundlist, candy, midInd, score);
		}
	}
	
	// deploy unify a list of candy
	// explode all candies exepct the selected candy
	// all candies move to selected candy position and unify
	// selected candy will be create a random special candy, colattaet with shape of match three list
	protected virtual void deployUnifyList(ArrayList list, CandyBehaviour candy, int index, int score, int specialtype) {
		ArrayList uList = new ArrayList();
		
		// The unify list layout is [score, special type, centre candy, followers...].
		// checkUnifyStatus treats a count of exactly 3 as "all followers have arrived".
		uList.Add(score);
		uList.Add(specialtype);
		
		uList.Add(candy);
		
		// change candy to special state
		if (candy.mPow > CandyBehaviour.POWER_NONE) {
			// An existing special candy used as the centre still fires its own effect (through
			// neutralCandy below) before being turned into the new special.
			candy.waitunifyspecial();
		} else {
			candy.waitunifynormal();

			if (candy.isfish) {
				generateCandyFish(candy.mID, candy.mCol, candy.mRow);
			}
		}

		// load effect for candy
		neutralCandy(candy, candy.mID, candy.mCol, candy.mRow, 0);
		
		// remove candy at list
		list.RemoveAt(index);

		// check hit side by side
		if (currentCross.Count > 0) {
			checkHitAround(candy.mCol, candy.mRow);
		}
		
		// The loop starts at 1 to skip the type marker at index 0.
		for (int ind = 1; ind < list.Count; ind++) {
			CandyBehaviour scandy = (CandyBehaviour) list[ind];
			
			if (scandy == null || !scandy.IsInNormalState())
				continue;
			
			// if candy is a block, unblock it
			// not unify with others
			if (scandy.isBlock) {
				// A blocked candy in the group only loses its trap. It stays on the board and does
				// not join the new special.
				scandy.unblock();
			} else if (scandy.mPow > CandyBehaviour.POWER_NONE) {
				// if candy is special type, explode as a special candy of it type
				checkHitAround(scandy.mCol, scandy.mRow);
				explodeCandy(scandy, scandy.mID, scandy.mCol, scandy.mRow, 0);
			} else {

				// check hit side by side
				if (currentCross.Count > 0) {
					checkHitAround(scandy.mCol, scandy.mRow);
				}

				// if candy is normal type, unify with first candy
				if (scandy.isfish) {
					removeCandyFromList(scandy);
					scandy.normalCatchOut();
				} else {
					uList.Add(scandy);
					
					scandy.setSelfParam();
					scandy.unify(getBoardPositionWithColRow(candy.mCol, candy.mRow));
				}

			}
		}
		
		listUnifyCandies.Add(uList);
	}
	
	// deploy a list of candy in normal mode
	// explode all candy in list
	// calculate score of the explode
	private void deployNormalList(ArrayList list, CandyBehaviour candy, int index, int score) {
		
		Singleton<SoundController>.Instance.playSoundMatch3();
		
		// A null centre happens when every candy in the group was blocked, so a random non-marker
		// index is chosen. Range(1, Count) excludes the marker.
		if (candy == null) {
			index = UnityEngine.Random.Range(1, list.Count);
			candy = (CandyBehaviour) list[index];
		}
		
		// For special candies the score text is placed one row higher, clamped at row 0, so it
		// does not sit on top of the special's own effect.
		if (candy.mPow >= 2) {
			int row3 = Mathf.Max(candy.mRow - 1, 0);
			GenerateScoreAtColRow(score, candy.mID, candy.mCol, row3);
			GameInstanceBehaviour.Instance.addScore(score);
			
			hitObject(candy, candy.mCol, candy.mRow);
		} else {
			GenerateScoreAtColRow(score, candy.mID, candy.mCol, candy.mRow);
			GameInstanceBehaviour.Instance.addScore(score);
			
			hitObject(candy, candy.mCol, candy.mRow);
		}
		
		// The centre is removed from the list so it is not hit a second time in the loop below.
		list.RemoveAt(index);
		
		for (int ind = 1; ind < list.Count; ind++) {
			CandyBehaviour scandy = (CandyBehaviour) list[ind];
			
			if (scandy == null || !scandy.IsInNormalState())
				continue;
			
			hitObject(scandy, scandy.mCol, scandy.mRow);
		}
	}
	//=========SWAP END============//
	
	//=========BOARD OBJECT ACT============//
	
	public System.Collections.IEnumerator WaitToHitObject(BoardObject obj, int col, int row) {
		// The hit waits until the object is at rest or waiting to explode, so the hit is not lost
		// while the object is moving.
		yield return new WaitUntil(() => obj.IsInNormalState() || obj.IsInWaitExplodeState());
		
		hitObject(col, row);
	}
	
	public void hitObject(int col, int row) {
		
		IHitable hit = getHitableScriptWithColRow(col, row);
		
		if (hit != null) {
			hitObject(hit, col, row);
		}
	}
	
	// virtual function for hitObject
	// should be overwridded in child class
	public virtual void hitObject(IHitable hitable, int col, int row) {

		// Neighbouring obstacles such as traps or ice are damaged only when tracked cross objects
		// exist and this cell holds an active candy.
		if (currentCross.Count > 0 && IsCandyAvaiableAtColRow(col, row)) {
			checkHitAround(col, row);
		}

		hitable.hit();
	}
	
	// virtual function for hitObject
	// should be overwridded in child class
	public virtual void checkHit(int col, int row) {
		
		BoardObject obj = getBoardObjectWithColRow(col, row);
		
		// if object not existed return
		if (obj != null)
		{
			// obj will be hit only if it is in normal state or waitting state
			if (obj.IsInNormalState() || obj.IsInWaitExplodeState()) {
				IHitable hit = obj.GetComponent<IHitable>();
				
				if (hit != null) {
					hit.hit();
				}
			}
		}
	}
	
	// neutral candy
	// same as explode candy but use for unify candy function
	protected void neutralCandy(CandyBehaviour candy, int id, int col, int row, int bonus) {
		// This works like explodeCandy but does not start the disappear animation, because the
		// candy stays to become the new special.
		if (candy.mPow == CandyBehaviour.POWER_LINE_LEFT_RIGHT) {
			explodeLineLeftRight(id, col, row, bonus);
		} else if (candy.mPow == CandyBehaviour.POWER_LINE_TOP_DOWN) {
			explodeLineTopDown(id, col, row, bonus);
		} else if (candy.mPow == CandyBehaviour.POWER_SQUARE) {
			explodeSquare(id, col, row, bonus);
		} else if (candy.mPow == CandyBehaviour.POWER_SPHERE) {
			explodeSphere(col, row, bonus);
		}
	}

	// explode candy in special state
	public void explodeCandy(CandyBehaviour candy, int id, int col, int row, int bonus) {

		if (candy.mPow == CandyBehaviour.POWER_LINE_LEFT_RIGHT) {
			candy.disappearSpecial();
			explodeLineLeftRight(id, col, row, bonus);
		} else if (candy.mPow == CandyBehaviour.POWER_LINE_TOP_DOWN) {
			candy.disappearSpecial();
			explodeLineTopDown(id, col, row, bonus);
		} else if (candy.mPow == CandyBehaviour.POWER_SQUARE) {
			candy.disappearSpecial();
			explodeSquare(id, col, row, bonus);
		} else if (candy.mPow == CandyBehaviour.POWER_SPHERE) {
			candy.disappearSpecial();
			explodeSphere(col, row, bonus);
		} else {
			candy.explode();
		}
	}
	
	// line left and line right
	private void explodeLineLeftRight(int id, int col, int row, int bonus) {
		Singleton<SoundController>.Instance.playSound(12);
		
		createEffectLineFromColRowToRight(col, row);
		createEffectLineFromColRowToLeft(col, row);
		
		// Type 0 is the horizontal line reward slot, scored for one full row of boardColumn cells.
		addScore(id, col, row, 0, boardColumn);
	}

	// line top and line down
	private void explodeLineTopDown(int id, int col, int row, int bonus) {
		Singleton<SoundController>.Instance.playSound(12);

		for (int r = 0; r <= row; r++) {
			CandyBehaviour candyob = getCandyScriptWithColRow(col, r);
			if (candyob != null && candyob.IsInNormalState() && !candyob.isBlock) {
				candyob.waitExplode();
			}
		}

		createEffectLineFromColRowToDown(col, row);
		createEffectLineFromColRowToTop(col, row);
		
		// Type 1 is the vertical line reward slot, scored for a full column of boardRow cells.
		addScore(id, col, row, 1, boardRow);
	}

	// square
	protected void explodeSquare(int id, int col, int row, int bonus) {

		Singleton<SoundController>.Instance.playSound(16);

		createEffectSquare(col, row, "play", () => {
			// This covers the 3×3 area around the centre. checkHit ignores cells off the board, so
			// blasts at the edge need no clamping.
			for (int r = row + 1; r >= row - 1; r--) {
				for (int c = col - 1; c <= col + 1; c++) {
					checkHit(c, r);
				}
			}
		});

		// Type 2 is the square reward slot, and 9 is the number of cells in the 3×3 blast.
		addScore(id, col, row, 2, 9);
	}
	
	// sphere with specifitype
	private void explodeSphereWithId(int id, int col, int row, int bonus) {
		
		Singleton<SoundController>.Instance.playSound(14);
		
		createEffectComboFusion5N(id, col, row);
	}
	
	// sphere with random type
	// sphere algorithm
	// loop col from middle to 2 side, row in turn
	// any candy exist will be the type for destroy candies
	private void explodeSphere(int col, int row, int bonus) {

		// A negative id means no candy was found on the board, so the sphere does nothing rather
		// than use an invalid colour.
		int id = getRandomIdOnBoard();

		if (id < 0) {
			return;
		}

		explodeSphereWithId(id, col, row, bonus);
	}
	//=========BOARD OBJECT ACT END============//

	//=========BOARD REFRESH============//

	// check if any tile with no candy at surface
	public bool IsBoardNullAtTop() {
		
		int row;
		for (int col = 0; col < boardColumn; col++) {
			row = ListTopRow [col];
			// ListTopRow holds -1 for columns with no playable tile, and those columns are
			// skipped.
			if (row > -1 && listCandies [col] [row] == null) {
				return true;
			}
		}
		
		return false;
	}
	
	// fill cross hole
	public virtual void fillCrossHole() {

		if (currentCross.Count > 0) {
			BoardObject gift;
			for (int i = 0; i < currentCross.Count; i++) {
				gift = currentCross [i];
				
				fillCrossHoleObject11 (gift);
			}
		}
	}
	
	// fill gift hole at below point
	// check fill all hole
	private void fillBelowColRow(int col, int row) {
		// if below the gift, fill cross hole at the below gift
		if (row < boardRow - 1) {
			fillCrossHoleAtColRow (col, row + 1);
		}
	}
	
	// FILL CROSS:
	// FILL :
	// 1) no candy
	// 2) photo tile
	// FILL DOWN:
	// 1) candy
	// 2) cross candy
	// 3) no tile
	private void fillCrossHoleAtColRow(int col, int row) {
		// if the cell is not empty, nothing to fill
		if (getObjectWithColRow (col, row) != null) {
			return;
		}
		
		// either hole single then it drop or it's double hole down then it's drop
		if (IsBoardHaveHoleAtColRow (col, row) || (IsBoardHaveHoleAtColRow (col - 1, row - 1) && IsBoardHaveHoleAtColRow (col + 1, row - 1))) {
			fillBelowColRow(col, row);
			return;
		}
		
		BoardObject obj1 = getBoardObjectWithColRow (col - 1, row - 1);
		BoardObject obj2 = getBoardObjectWithColRow (col + 1, row - 1);
		
		// if both side is objects, fill below
		if (obj1 != null && obj2 != null && !IsBoardObjectCrossable(obj1)	&& !IsBoardObjectCrossable(obj2)) {
			fillBelowColRow(col, row);
		}
		
		// The upper-left neighbour is tried first, so a candy sliding from the left takes priority
		// over one from the right.
		if (obj1 != null) {
			ICrossable obj = obj1.GetComponent<ICrossable>();
			
			// if this object is crossable, fill cross
			if (obj != null && !obj1.isBlock) {
				// Only a resting candy starts a diagonal slide. A moving one still consumes the
				// fill (the method returns), so a second candy is not sent into the same cell.
				if (obj1.IsInNormalState())
					obj.cross(col, row, getBoardPositionWithColRow(col, row));
				
				return;
			} else if (col == boardColumn - 1) {
				// if in the cell is empty, candy fill down
				// else : candy fill cross
				fillBelowColRow(col, row);
				
				return;
			}
		}
		
		if (obj2 != null) {
			ICrossable obj = obj2.GetComponent<ICrossable>();
			
			// if this object is crossable, fill cross
			if (obj != null && !obj2.isBlock) {
				if (obj2.IsInNormalState())
					obj.cross(col, row, getBoardPositionWithColRow(col, row));
				
				return;
			} else if (col == 0) {
				// if in the cell is empty, candy fill down
				// else : candy fill cross
				fillBelowColRow(col, row);
				
				return;
			}
		}
		
		fillBelowColRow(col, row);		
	}
	
	/// <summary>
	/// The suffix matches the footprint: 11 refills below a 1×1 object, 22 below a 2-wide object,
	/// and 33 below a 3-wide object. The 33 version also fills the middle cell one row lower.
	/// </summary>
	protected void fillCrossHoleObject11(BoardObject currentGift) {
		int topInd = currentGift.mRow + 1;
		
		if (topInd >= boardRow)
		{
			return;
		}
		
		fillCrossHoleAtColRow(currentGift.mCol, topInd);
	}
	
	protected void fillCrossHoleObject22(BoardObject currentGift) {
		int topInd = currentGift.mRow + 1;
		
		if (topInd >= boardRow)
		{
			return;
		}
		
		fillCrossHoleAtColRow (currentGift.mCol, topInd);
		fillCrossHoleAtColRow (currentGift.mCol + 1, topInd);
	}
	
	protected void fillCrossHoleObject33(BoardObject currentGift) {
		int topInd = currentGift.mRow + 1;
		
		if (topInd >= boardRow)
		{
			return;
		}
		
		// fill corner left, middle and right
		fillCrossHoleAtColRow (currentGift.mCol, topInd); 

		// fill middle under corner point
		if (topInd < boardRow-1) {
			fillCrossHoleAtColRow (currentGift.mCol + 1, topInd + 1);
		}
		
		fillCrossHoleAtColRow (currentGift.mCol + 2, topInd);
	}
	
	// check board has candy to fill or not
	// virtual function for checking cupcake candy and jamjar candy
	public virtual bool IsBoardHaveCrossCandyToFill() {
		if (currentCross.Count > 0) {
			BoardObject gift;
			for (int i = 0; i < currentCross.Count; i++) {
				gift = currentCross [i];
				
				if (IsBoardHaveCrossCandyGift11 (gift)) {
					return true;
				}
			}
		}
		
		return false;
	}

	// check boardbelowcolrow
	private bool checkBelowColRow(int col, int row) {
		// if below the gift, fill cross hole at the below gift
		if (row < boardRow - 1) {
			return IsBoardHaveCrossCandyAtColRow (col, row + 1);
		}
		
		return false;
	}

	// check board has cross candy or not
	private bool IsBoardHaveCrossCandyAtColRow(int col, int row) {
		// check cross
		if (listCandies [col] [row] != null) {
			return false;
		}

		// check split hole
		if (IsBoardHaveHoleAtColRow(col, row) || (IsBoardHaveHoleAtColRow(col - 1, row - 1) && IsBoardHaveHoleAtColRow(col + 1, row - 1))) {
			// This mirrors fillCrossHoleAtColRow as a read-only check, so the two must change
			// together. Otherwise the board may wait forever, or stop early, while refilling.
			return checkBelowColRow(col, row);
		}
		
		// check ner left right exist object
		BoardObject left = getBoardObjectWithColRow(col - 1, row - 1);
		BoardObject right = getBoardObjectWithColRow(col + 1, row - 1);
		
		if (left != null && right != null && !IsBoardObjectCrossable(left)	&& !IsBoardObjectCrossable(right)) {
			return checkBelowColRow(col, row);
		}
		
		if (left != null) {
			if (IsBoardObjectCrossable(left))
			{
				return true;
			}
			else if (col == boardColumn - 1) {
				return checkBelowColRow(col, row);
			}
		}
		
		if (right != null) {
			if (IsBoardObjectCrossable(right))
			{
				return true;
			}
			else if (col == 0) {
				return checkBelowColRow(col, row);
			}
		}
		
		return checkBelowColRow(col, row);
	}
	
	// check board has cross candy at below gift 1+1 
	protected bool IsBoardHaveCrossCandyGift11(BoardObject currentGift) {
		int topInd = currentGift.mRow + 1;

		if (topInd >= boardRow) return false;

		if (IsBoardHaveCrossCandyAtColRow (currentGift.mCol, topInd)) {
			return true;
		}
		
		return false;
	}
	
	// check board has cross candy at below gift topInd 2
	protected bool IsBoardHaveCrossCandyGift22(BoardObject currentGift) {
		int topInd = currentGift.mRow + 1;

		if (topInd >= boardRow) return false;

		if (IsBoardHaveCrossCandyAtColRow (currentGift.mCol, topInd)) {
			return true;
		}

		if (IsBoardHaveCrossCandyAtColRow (currentGift.mCol + 1, topInd)) {
			return true;
		}
		
		return false;
	}
	
	// check board has cross candy at below gift 1 + 2
	protected bool IsBoardHaveCrossCandyGift33(BoardObject currentGift) {
		int topInd = currentGift.mRow + 1;

		if (topInd >= boardRow) return false;

		// fill corner left, middle and right

		if (IsBoardHaveCrossCandyAtColRow (currentGift.mCol, topInd))
		{
			return true;
		}

		// fill middle under corner point
		if (topInd < boardRow - 1 && IsBoardHaveCrossCandyAtColRow (currentGift.mCol + 1, topInd + 1))
		{
			return true;
		}
		
		if (IsBoardHaveCrossCandyAtColRow (currentGift.mCol + 2, topInd))
		{
			return true;
		}
		
		return false;
	}
	
	// generate a new candy to fill candy 
	// virtual function for generate a new candy at colrow, to use as gen baking goal
	public virtual void genBoardAtTop() {
		genBoardAtTopNormal ();
	}
	
	// get offset y bonus between gen candy obj and former candy obj
	// use when gen board at top
	protected virtual float getBonusHigh(GameObject obj) {
		return boardTileH;
	}
	
	private void genBoardAtTopNormal() {
		for (int col = 0; col < boardColumn; col++) {
			int row = ListTopRow[col];
			
			if (row < 0)
				continue;
			
			if (listCandies[col][row] == null) {
				// The new candy spawns above the visible line, and above the nearest candy further
				// down in its column, so the two never overlap while they fall.
				float sy = visibleliney + 2;
				
				for (int i = row + 1; i < boardRow; i++) {
					GameObject obj = listCandies[col][i];
					if (obj != null) {
						float yy = getBonusHigh(obj);
						if (sy < obj.transform.localPosition.y + yy) {
							sy = obj.transform.localPosition.y + yy;
						}
						break;
					}
				}
				
				generateCandyNewGen(col, row, sy);
			}
		}
	}
	
	public void genBoardAtTopDropType(int id) {	
		for (int col = 0; col < boardColumn; col++) {
			int row = ListTopRow[col];
			
			if (row < 0)
				continue;
			
			if (listCandies[col][row] == null) {
				float sy = visibleliney + 0.5f;
				
				for (int i = row + 1; i < boardRow; i++) {
					GameObject obj = listCandies[col][i];
					if (obj != null) {
						float yy = getBonusHigh(obj);
						if (sy < obj.transform.localPosition.y + yy) {
							sy = obj.transform.localPosition.y + yy;
						}
						break;
					}
				}
				
				generateCandyNewGenDropType(id, col, row, sy);
				numOfDropType++;
				
				// Only one drop-type piece is created per call, in the first column with an empty
				// top cell.
				break;
			}
		}
	}
	
	// swap candies in list: candies list and candy scripts list
	private void swapCandyInList(BoardObject candy1, int col1, int row1, BoardObject candy2, int col2, int row2) {
		
		Singleton<SoundController>.Instance.playSound(17);
		
		candy1.GetComponent<ISwapable>().swap(col2, row2, getBoardPositionWithColRow(col2, row2));
		candy2.GetComponent<ISwapable>().swap(col1, row1, getBoardPositionWithColRow(col1, row1));
		
		// The grid is updated after the swap animations are started. Each candy moves to its new
		// cell while listCandies already holds the new layout.
		listCandies[col1][row1] = candy2.gameObject;
		listCandies[col2][row2] = candy1.gameObject;
	}
	
	public void swapBack() {
		// This calls the same swap with the two objects' current cells. After the first swap they
		// have exchanged cells, so this restores the original layout.
		swapCandyInList (startObject, startObject.mCol, startObject.mRow, endObject, endObject.mCol, endObject.mRow);
	}

	private bool IsCandyQualifiedForSwapCheckEnd(CandyBehaviour candy) {
		return (candy != null && (candy.tag == "gift11" || candy.tag == "drop"));
	}
	
	// check candy move to bottom
	public void swapCheckEndRow() {
		if (startObject != null) {
			ICheckEnd check = startObject.GetComponent<ICheckEnd> ();

			if (check != null) {
				check.checkEndRow ();
			}
		}

		if (endObject != null) {
			ICheckEnd check = endObject.GetComponent<ICheckEnd> ();
			
			if (check != null) {
				check.checkEndRow ();
			}
		}
	}
	
	// check have unify candy in list or not
	public bool HaveUnifyCandyInList() {
		if (listUnifyCandies.Count <= 0)
			return false;
		
		return true;
	}

	private bool IsCandyQualifiedFinishUnify(CandyBehaviour candy) {
		return (candy == null || !candy.gameObject.activeSelf || candy.IsCandyPropertyChange());
	}

	public void checkUnifyStatus() {
		
		for (int i = 0; i < listUnifyCandies.Count; i++) {
			ArrayList list = listUnifyCandies[i];
			
			// Count 3 means only score, type and centre remain, because every follower has arrived
			// and been removed.
			if (list.Count == 3) {
				unifyFinish(list, i, (CandyBehaviour) list[2], (int) list[0], (int) list[1]);
			} else if (list.Count > 3) {
				unifyRun(list, (CandyBehaviour) list[2]);
			}
		}
	}

	// remove unify effect candies, make ready for new special candy
	private void unifyFinish(ArrayList list, int unifylistindex, CandyBehaviour candy, int score, int specialtype) {
		if (specialtype == 2 || specialtype == 3) {
			Singleton<SoundController>.Instance.playSound(11);
		} else if (specialtype == 4) {
			Singleton<SoundController>.Instance.playSound(15);
		} else {
			Singleton<SoundController>.Instance.playSound(13);
		}
		
		GenerateScoreAtColRow(score, candy.mID, candy.mCol, candy.mRow);
		GameInstanceBehaviour.Instance.addScore(score);
		
		candy.reveal(specialtype);

		createEffectSpecialAppear(candy.mCol, candy.mRow);
		
		list.Clear();
		
		// Because an entry is removed here, the caller's loop skips the next unify list this
		// frame. It is picked up on a later call. Decrementing the parameter has no effect on the
		// caller's index.
		listUnifyCandies.RemoveAt(unifylistindex);
		unifylistindex--;
	}

	private void unifyRun(ArrayList list, CandyBehaviour candy) {
		// Followers start at index 3. Removing and stepping i back keeps the scan from skipping
		// the element that shifts into place.
		for (int i = 3; i < list.Count; i++) {
			CandyBehaviour scandy = (list[i] != null) ? (CandyBehaviour)list[i] : null;
			if (IsCandyQualifiedFinishUnify(scandy)) {
				list.RemoveAt (i);
				i--;
			}
		}
	}
	//=========SWAP END============//

	//=========COMBO SPECIAL============//

	public void createFusionEffect() {
		// The sphere swap is checked before the line/square combo, so any swap involving a sphere
		// goes to the fusion path.
		if (startCandy.mPow == CandyBehaviour.POWER_SPHERE) {
			
			// switch to combo state
			GameInstanceBehaviour.Instance.switchToComboState();
			
			createFusionSpecial(startCandy, endCandy, startCandy.mCol, startCandy.mRow);
		} else if (endCandy.mPow == CandyBehaviour.POWER_SPHERE) {

			// switch to combo state
			GameInstanceBehaviour.Instance.switchToComboState();
			
			// The effect is always placed at the start candy's cell, whichever of the two is the
			// sphere.
			createFusionSpecial(endCandy, startCandy, startCandy.mCol, startCandy.mRow);
		} else {
			ApplyComboSpecial ();

			// switch to run state
			GameInstanceBehaviour.Instance.switchToRunState();
		}
		
		// both candy waitting explode
		startCandy.disappearSpecial();
		endCandy.disappearSpecial();
	}
	
	// create effect combo fusion between sphere and other type
	private void createFusionSpecial(CandyBehaviour sphere, CandyBehaviour candy, int col, int row) {
		int tag = 7;
		
		if (candy.mPow == CandyBehaviour.POWER_SPHERE) {
			GameInstanceBehaviour.Instance.black.turnOn();

			createEffectComboFusion55(col, row);
		} else if (candy.mPow == CandyBehaviour.POWER_SQUARE) {
			GameInstanceBehaviour.Instance.black.turnOn();
			
			createEffectComboFusion54(candy.mID, col, row);
		} else if (candy.mPow == CandyBehaviour.POWER_LINE_LEFT_RIGHT || candy.mPow == CandyBehaviour.POWER_LINE_TOP_DOWN) {
			GameInstanceBehaviour.Instance.black.turnOn();
			
			createEffectComboFusion53(candy.mID, col, row);
		} else {
			
			tag = -1;
			
			// In mode 3 the swapped colour is sent to a collection target when one exists. The
			// fish flag is cleared so the same candy is not also counted as a fish.
			if (GameModel.Instance.currentMode == GameConsts.DEFAULT_MODE_BAKING_TYPE_ID) {
				Transform desTransform = GetDestinatonCollectTransform(candy.getCandyID());
				if (desTransform != null) {
					generateCandyCollect(candy.mID, candy.mCol, candy.mRow, candy.isfish, desTransform);
					candy.isfish = false;
				}
			} else if (candy.isfish) {
				generateCandyFish(candy.mID, candy.mCol, candy.mRow);
			}
			
			GameInstanceBehaviour.Instance.black.turnOn();
			
			createEffectComboFusion5N(candy.mID, col, row);
		}
		
		GameModel.ReCheckTimesShowImageTutorial(tag);
	}

	public bool IsComboSpecial() {
		if (startCandy != null && endCandy != null
			&& ((startCandy.mPow >= CandyBehaviour.POWER_LINE && endCandy.mPow >= CandyBehaviour.POWER_LINE)
			|| startCandy.mPow == CandyBehaviour.POWER_SPHERE || endCandy.mPow == CandyBehaviour.POWER_SPHERE)) {
			return true;
		}

		return false;
	}

	public void ApplyComboSpecial() {
		if (startCandy.mPow == CandyBehaviour.POWER_SQUARE) {
			applyComboSpecialSquare(startCandy, endCandy, startCandy.mID, startCandy.mCol, startCandy.mRow);
		} else if (endCandy.mPow == CandyBehaviour.POWER_SQUARE) {
			applyComboSpecialSquare(endCandy, startCandy, startCandy.mID, startCandy.mCol, startCandy.mRow);
		} else if (startCandy.mPow == CandyBehaviour.POWER_LINE_LEFT_RIGHT || startCandy.mPow == CandyBehaviour.POWER_LINE_TOP_DOWN) {
			applyComboSpecialLine(startCandy, endCandy, startCandy.mID, startCandy.mCol, startCandy.mRow);
		} else if (endCandy.mPow == CandyBehaviour.POWER_LINE_LEFT_RIGHT || endCandy.mPow == CandyBehaviour.POWER_LINE_TOP_DOWN) {
			applyComboSpecialLine(endCandy, startCandy, startCandy.mID, startCandy.mCol, startCandy.mRow);
		}
	}
	
	// combo special with square with other type
	// square vs square and squre vs line
	private void applyComboSpecialSquare(CandyBehaviour square, CandyBehaviour candy, int id, int col, int row) {
		int tag = -1;
		if (candy.mPow == CandyBehaviour.POWER_SQUARE) {
			// The min and max of both squares' cells give the rectangle the blast grows from. It
			// grows by 2 on every side, so adjacent squares clear 5×6 or 6×5 cells.
			int mincol = System.Math.Min(square.mCol, candy.mCol);
			int maxcol = System.Math.Max(square.mCol, candy.mCol);
			
			int minrow = System.Math.Min(square.mRow, candy.mRow);
			int maxrow = System.Math.Max(square.mRow, candy.mRow);
			
			explodeComboSpecialSquareVsSquare(id, col, row, mincol, maxcol, minrow, maxrow);
			
			tag = 8;
		} else if (candy.mPow == CandyBehaviour.POWER_LINE_LEFT_RIGHT || candy.mPow == CandyBehaviour.POWER_LINE_TOP_DOWN) {
			explodeComboSpecialLineVsSquare(id, col, row);
			
			tag = 6;
		}
		
		GameModel.ReCheckTimesShowImageTutorial(tag);
	}
	
	// combo special with line with other type
	// line vs line and line vs square
	private void applyComboSpecialLine(CandyBehaviour line, CandyBehaviour candy, int id, int col, int row) {
		
		int tag = -1;
		
		if (candy.mPow == CandyBehaviour.POWER_SQUARE) {
			explodeComboSpecialLineVsSquare(id, col, row);
			
			tag = 6;
		} else if (candy.mPow == CandyBehaviour.POWER_LINE_LEFT_RIGHT || candy.mPow == CandyBehaviour.POWER_LINE_TOP_DOWN) {
			explodeComboSpecialLineVsLine(id, col, row);
			
			tag = 3;
		}
		
		GameModel.ReCheckTimesShowImageTutorial(tag);
	}

	protected bool IsCandyQualifiedForComboExplode(CandyBehaviour candy) {
		return (candy != null && candy.IsInNormalState() && !candy.isBlock);
	}

	// line vs line combo candies
	// explode all candies of half board
	private void explodeComboSpecialLineVsLine(int id, int col, int row) {
		Singleton<SoundController>.Instance.playSound(12);

		// Only the top half of the column (rows below boardRow / 2) is marked as waiting. The line
		// effects hit the rest.
		for (int ind = 0; ind < boardRow / 2; ind++) {
			CandyBehaviour candy = getCandyScriptWithColRow(col, ind);
			if (IsCandyQualifiedForComboExplode(candy)) {
				candy.waitExplode();
			}
		}

		createEffectLineFromColRowToRight(col, row);
		createEffectLineFromColRowToLeft(col, row);
		createEffectLineFromColRowToTop(col, row);
		createEffectLineFromColRowToDown(col, row);
		
		addScore(id, col, row, 4, boardColumn + boardRow);
	}
	
	// line vs square combo candies
	// swap between line vs square vs square, explode candies
	private void explodeComboSpecialLineVsSquare(int id, int col, int row) {
		
		Singleton<SoundController>.Instance.playSound(19);
		
		
		// This marks the 3-wide band above the swap row as waiting, so candies there do not fall
		// before the vertical sweep reaches them.
		for (int r = 0; r <= row - 1; r++) {
			for (int c = col - 1; c <= col + 1; c++) {
				CandyBehaviour candyob = getCandyScriptWithColRowEnsure(c, r);
				if (candyob != null && !candyob.isBlock && candyob.IsInNormalState()) {
					candyob.waitExplode();
				}
			}
		}
		
		createEffectComboSpecialLineVsSquareDownTop(col, row, "play", () => {
			Singleton<SoundController>.Instance.playSound(20);
			StartCoroutine(explodeComboLinevsSquareTopDown(id, col, row));
		});
		
		// The horizontal sweep starts 0.5 seconds after the vertical one, so the two bands clear
		// one after the other.
		StartCoroutine (WaitAndExecute (0.5f, () => {
			
			createEffectComboSpecialLineVsSquareLeftRight (col, row, "play", () => {
				Singleton<SoundController>.Instance.playSound(20);
				StartCoroutine(explodeComboLinevsSquareLeftRight(id, col, row));
			});
		}));

	}
	
	// explode left right delay by time
	private System.Collections.IEnumerator explodeComboLinevsSquareLeftRight(int id, int col, int row) {

		// This sweeps from right to left, one column per 0.01 seconds, hitting three rows centred
		// on the swap row.
		for (int c = boardColumn - 1; c >= 0; c--) {
			for (int r = row - 1; r <= row + 1; r++) {
				checkHit(c, r);
			}
			yield return new WaitForSeconds(0.01f);
		}

		addScore(id, col, row, 5, boardRow * 3);
	} 
	
	// explode top down delay by time
	private System.Collections.IEnumerator explodeComboLinevsSquareTopDown(int id, int col, int row) {

		// This sweeps from top to bottom, one row per 0.01 seconds, hitting three columns centred
		// on the swap column.
		for (int r = 0; r < boardRow; r++) {
			for (int c = col - 1; c <= col + 1; c++) {
				checkHit(c, r);
			}
			yield return new WaitForSeconds(0.01f);
		}

		addScore(id, col, row, 6, boardColumn * 3);
	}
	
	// square vs square combo candies
	// swap square with square vs square, explode candies
	protected virtual void explodeComboSpecialSquareVsSquare(int id, int col, int row, int mincol, int maxcol, int minrow, int maxrow) {
		
		Singleton<SoundController>.Instance.playSound(16);

		createEffectComboSpecialSquareVsSquare(col, row, "play", () => {
			for (int c = mincol - 2; c <= maxcol + 2; c++) {
				for (int r = minrow - 2; r <= maxrow + 2; r++) {
					checkHit(c, r);
				}
			}
		});

		addScore(id, col, row, 7, 25);
	}
	
	// waiting co routine
	protected System.Collections.IEnumerator WaitAndExecute(float time, System.Action action) {
		yield return new WaitForSeconds (time);
		action();
	}
	//=========COMBO SPECIAL END============//

	//=========SPHERE ACT============//

	// get random id not null
	public int getRandomIdOnBoard() {
		
		// The column search starts from a random point and walks left with c and right with co at
		// the same time, so the chosen colour changes from call to call. The upper bound of
		// Range(int, int) is exclusive, so the start is never the last column. The out-of-range
		// probes beyond either edge return null.
		int col = Random.Range (0, boardColumn - 1);
		
		CandyBehaviour candy;
		for (int c = col, co = col + 1; c >= 0 || co < boardColumn; c--, co++) {
			for (int row = 0; row < boardRow; row++) {
				
				candy = getCandyScriptWithColRowEnsure(c, row);
				
				if (candy != null) {
					return candy.mID;
				}
				
				candy = getCandyScriptWithColRowEnsure(co, row);
				
				if (candy != null) {
					return candy.mID;
				}
			}
		}
		
		return -1;
	}
	
	// random a number of type random on board
	private List<int> randomIDResultList = new List<int>();
	
	/// <summary>
	/// The returned list is a shared field that the next call clears. Callers should read it right
	/// away and not keep it.
	/// </summary>
	public List<int> getNumberOfRandomTypeOnBoard(int num) {

		randomIDResultList.Clear ();

		// This uses the same outward walk from a random column as getRandomIdOnBoard, collecting
		// distinct ids until num are found.
		int col = Random.Range (0, boardColumn - 1);
		
		CandyBehaviour candy;
		for (int c = col, co = col + 1; c >= 0 || co < boardColumn; c--, co++) {
			for (int row = 0; row < boardRow; row++) {
				candy = getCandyScriptWithColRowEnsure (c, row);
				
				if (candy != null) {
					
					if (!randomIDResultList.Contains (candy.mID ) ) {
						randomIDResultList.Add (candy.mID);
						
						if (randomIDResultList.Count >= num) {
							return randomIDResultList;
						}
					}
				}
				
				candy = getCandyScriptWithColRowEnsure (co, row);
				
				if (candy != null) {
					
					if (!randomIDResultList.Contains (candy.mID ) ) {
						randomIDResultList.Add (candy.mID);
						
						if (randomIDResultList.Count >= num) {
							return randomIDResultList;
						}
					}
				}
			}
		}
		
		// Null means fewer than num colours remain on the board. Callers must check for it before
		// indexing the result.
		return null;
	}

	//=========SPHERE ACT END============//

	//=========GET============//
	
	// get position at colrow
	public Vector3 getBoardPositionWithColRow(int col, int row) {
		
		Vector3 position = new Vector3();
		// Cells are placed from the board centre. Column 0 is leftmost, and rows grow downward, so
		// row 0 is the top.
		position.x = StartX + col * boardTileW;
		position.y = StartY - row * boardTileH;
		position.z = transform.position.z;
		
		return position;
	}
	
	// get candy at colrow
	public CandyBehaviour getCandyScriptWithColRow(int col, int row) {
		// There is no bounds check here. Callers must pass a cell on the board, or use
		// getCandyScriptWithColRowEnsure instead.
		GameObject obj = listCandies [col] [row];
		
		if (obj == null) {
			return null;
		}
		
		return obj.GetComponent<CandyBehaviour>();
	}

	// get object gameobject
	public GameObject getObjectWithColRow(int col, int row) {
		if (col < 0 || col >= boardColumn || row < 0 || row >= boardRow)
			return null;
		
		return listCandies[col][row];
	}

	// get board object swapable, for hint, check around 
	private BoardObject getBoardObjectSwapable(int col, int row) {
		if (col < 0 || col >= boardColumn || row < 0 || row >= boardRow)
			return null;
		
		GameObject obj = listCandies[col][row];
		
		if (obj == null) {
			return null;
		}
		
		if (obj.GetComponent<ISwapable> () != null) {
			return obj.GetComponent<BoardObject> ();
		}
			
		return null;
	}

	// get board object softable, for pow up, check hit
	public BoardObject getBoardObjectHitable(int col, int row) {
		if (col < 0 || col >= boardColumn || row < 0 || row >= boardRow)
			return null;
		
		GameObject obj = listCandies[col][row];
		
		if (obj == null) {
			return null;
		}
		
		if (obj.GetComponent<IHitable> () != null) {
			return obj.GetComponent<BoardObject> ();
		}
			
		return null;
	}

	// get candy when at colrow, for check match, match, match for previous candies
	private CandyBehaviour getCandyScriptWithColRowEnsure(int col, int row) {
		if (col < 0 || col >= boardColumn || row < 0 || row >= boardRow)
			return null;
		
		GameObject obj = listCandies [col] [row];
		
		if (obj == null) {
			return null;
		}
		
		return obj.GetComponent<CandyBehaviour>();
	}

	// get object as boardobject with col row
	public BoardObject getBoardObjectWithColRow(int col, int row)
	{
		if (col < 0 || col >= boardColumn || row < 0 || row >= boardRow)
			return null;
		
		GameObject obj = listCandies [col] [row];
		
		if (obj == null) {
			return null;
		}
		
		return obj.GetComponent<BoardObject> ();
	}

	// get object index with colrow 
	public int getIndexWithColRow(int col, int row) {
		if (col < 0 || col >= boardColumn || row < 0 || row >= boardRow)
			return -1;
		
		// Cells are numbered row-major. For example, on a 7-column board (col 2, row 3) is index
		// 23. The result is -1 off the board.
		return (row * boardColumn + col);
	}
	
	//remove candy from list
	public void removeCandyFromList(CandyBehaviour candy) {
		listCandies[candy.mCol][candy.mRow] = null;
	}

	// remove cross obj from list
	public void removeBoardObjectFromCross(BoardObject bobj)
	{
		if (currentCross.Contains(bobj))
		{
			currentCross.Remove(bobj);
		}
	}

	// get hitable script
	private IHitable getHitableScriptWithColRow(int col, int row) {
		GameObject obj = getObjectWithColRow(col, row);
		
		if (obj != null) {
			return obj.GetComponent<IHitable>();
		}
		
		return null;		
	}
	
	// get crossable script
	private ICrossable getCrossableScriptWithColRow(int col, int row) {
		GameObject obj = getObjectWithColRow(col, row);
		
		if (obj != null) {
			return obj.GetComponent<ICrossable>();
		}
		
		return null;		
	}
	
	// check object cross able
	private bool IsObjectCrossable(GameObject obj) {
		return (obj.GetComponent<ICrossable>() != null) ? true : false;
	}
	
	public bool IsBoardObjectHitable(BoardObject boardObject) {
		return (boardObject.GetComponent<IHitable>() != null) ? true : false;
	}
	
	// check board object cross able
	private bool IsBoardObjectCrossable(BoardObject boardObj)
	{
		return (!boardObj.isBlock && boardObj.GetComponent<ICrossable>() != null ) ? true : false;
	}
	
	// check board object able down able
	private bool IsBoardObjectDownable(BoardObject boardObj)
	{
		return (!boardObj.isBlock && boardObj.GetComponent<IDownable>() != null ) ? true : false;
	}
	
	// check board object soft able
	private bool IsBoardObjectSwapable(BoardObject boardObj)
	{
		return (!boardObj.isBlock && boardObj.GetComponent<ISwapable>() != null ) ? true : false;
	}

	// check board object check hit
	private bool IsObjectCheckHit(BoardObject obj)
	{
		return (obj.GetComponent<ICheckHit>() != null || obj.iceCube != null) ? true : false;
	}
	
	// check if the candy is not in normal state
	private bool IsCandyNotInNormalState(CandyBehaviour Candy) {
		return (Candy != null && !Candy.IsInNormalState());
	}
	
	// check if any candies reach end or not
	protected bool isRewardReachEnd() {
		
		// collect all fishs reach exit
		int row;
		BoardObject obj;
		for (int col = 0; col < boardColumn; col++) {
			// Only the bottom row is checked. A collectable there is collected, and the board
			// reports that it is still busy.
			row = boardRow - 1;
			obj = getBoardObjectWithColRow(col, row);
			if (obj != null && obj.isCollectable && obj.iceCube == null) {
				obj.collect();
				return true;
			}
		}
		
		return false;
	}
	
	// check all candies on board is systemwait for swipe
	
	public virtual bool IsAllCandyInNormalState() {

		for (int c = 0; c < boardColumn; c++) {
			for (int r = 0; r < boardRow; r++) {
				BoardObject candyob = getBoardObjectWithColRow(c, r);
				if (candyob != null) {
					if (!candyob.IsInNormalState()) {
						return false;
					}
				} else if (IsBoardTileNormalAtColRow (c, r)) {

					// An empty playable cell counts as busy only when the nearest object above it
					// can still fall. A non-falling object above means the hole stays.
					for (int i = r - 1; i >= 0; i--) {
						candyob = getBoardObjectWithColRow (c, i);

						if (candyob != null) {
							if (IsBoardObjectDownable (candyob)) {
								return false;
							} else {
								break;
							}
						}
					}
				}
			}
		}
		
		// check all fishs reach exit
		if (isRewardReachEnd()) {
			return false;
		}

		// Running effects and line effects under EffectHolder also keep the board busy until they
		// finish.
		if (effectList.Count > 0) {
			return false;
		}

		if (EffectHolder.childCount > 0) {
			return false;
		}
		
		return true;
	}
	
	public bool IsAllCandyFinishSwaping() {
		// This assumes both swap objects are set, which is true while the swap state is running.
		return (startObject.IsInNormalState() && endObject.IsInNormalState());
	}
	
	// check candy at col and row is not null
	public bool IsCandyAvaiableAtColRow(int col, int row) {
		CandyBehaviour candy = getCandyScriptWithColRow (col, row);
		
		if (candy != null && candy.iceCube == null)
		{
			if (candy.IsInNormalState() || candy.IsInWaitExplodeState()) {
				return true;
			}
		}
		
		return false;
	}

	public bool IsCandyNullAtColRow(int col, int row) {
		// There is no bounds check here. col and row must be on the board.
		return (listCandies [col] [row] == null);
	}
	//=========GET END============//

	//=========CHAIN============//
	
	public void resetChainCount() {
		this.chainCount = 0;
		this.chainreward = 0;
	}
	
	// add chain when board is in a loop of explode
	public void addChainCount() {
		chainCount += 1;
		// The chain bonus grows linearly. For example, with a chain point of 5, the third chain
		// adds 15 to each candy's base score.
		chainreward = gameModel.CHAIN_REWARD_POINT * chainCount;
	}
	
	// chain reward text is shown after more than two chains
	public bool HaveRewardTextChainShow() {
		// The chain text appears from the third chain on.
		return (chainCount > 2);
	}
	
	// show reward text chain
	public void showRewardTextChain() {
		rewardTextAnim.show (chainCount);
	}
	
	// disable reward text chain
	public void disableRewardTextChain() {
		rewardTextAnim.hide ();
	}
	
	//=========CHAIN END============//

	//=========SCORE============//
	// calculate reward point
	private void calculateRewardPoint(List<int> rewardlist) {
		// The reward slots, in order, are: 0 horizontal line, 1 vertical line, 2 square, 3 sphere
		// base, 4 line+line, 5 line+square horizontal sweep, 6 line+square vertical sweep, 7
		// square+square, 8 full board. addScore's type argument indexes this order.
		int point = (int) ((gameModel.LINE_POINT + PlayerData.Current.upgradePoint + (gameModel.BASIC_POINT + gameModel.LINE_ACTIVATE) * boardColumn) * PlayerData.Current.buff);
		rewardlist.Add (point);
		
		point = (int) ((gameModel.LINE_POINT + PlayerData.Current.upgradePoint + (gameModel.BASIC_POINT + gameModel.LINE_ACTIVATE) * boardRow) * PlayerData.Current.buff);
		rewardlist.Add (point);
		
		point = (int) ((gameModel.SQUARE_POINT + PlayerData.Current.upgradePoint + (gameModel.BASIC_POINT + gameModel.SQUARE_ACTIVATE) * 9) * PlayerData.Current.buff);
		rewardlist.Add (point);
		
		// sphere reward base point
		point = (int) ((gameModel.SPHERE_POINT + PlayerData.Current.upgradePoint) * PlayerData.Current.buff);
		rewardlist.Add (point);
		
		point = (int) ((gameModel.COMBOSPECIAL_POINT + PlayerData.Current.upgradePoint + (gameModel.BASIC_POINT + gameModel.LINE_ACTIVATE * 2) * (boardColumn + boardRow)) * PlayerData.Current.buff);
		rewardlist.Add (point);
		
		point = (int) ((gameModel.COMBOSPECIAL_POINT + PlayerData.Current.upgradePoint + (gameModel.BASIC_POINT + gameModel.LINE_ACTIVATE + gameModel.SQUARE_ACTIVATE) * boardColumn * 3) * PlayerData.Current.buff);
		rewardlist.Add (point);
		
		point = (int) ((gameModel.COMBOSPECIAL_POINT + PlayerData.Current.upgradePoint + (gameModel.BASIC_POINT + gameModel.LINE_ACTIVATE + gameModel.SQUARE_ACTIVATE) * boardRow * 3) * PlayerData.Current.buff);
		rewardlist.Add (point);
		
		point = (int) ((gameModel.COMBOSPECIAL_POINT + PlayerData.Current.upgradePoint + (gameModel.BASIC_POINT + gameModel.SQUARE_ACTIVATE * 2) * 25) * PlayerData.Current.buff);
		rewardlist.Add (point);
		
		point = (int) ((gameModel.COMBOSPECIAL_POINT + PlayerData.Current.upgradePoint + (gameModel.BASIC_POINT + gameModel.SQUARE_ACTIVATE * 2) * boardColumn * boardRow) * PlayerData.Current.buff);
		rewardlist.Add (point);
	}
	
	// calculate score
	private int calculateScore(int type, int numofcandy) {
		// if type is sphere
		if (type == 3) {
			return (int)(rewardPointList[type] + (gameModel.BASIC_POINT + gameModel.SPHERE_ACTIVATE + chainreward * 2) * numofcandy * PlayerData.Current.buff);
		}
		
		// normal bonus
		return (int)(rewardPointList[type] + chainreward * numofcandy * PlayerData.Current.buff);
	}
	
	// add score and generate visualize score
	public void addScore(int id, int col, int row, int type, int numofcandy) {
		int score = calculateScore(type, numofcandy);
		GenerateScoreAtColRow(score, id, col, row);
		GameInstanceBehaviour.Instance.addScore(score);
	}
	
	// generate score at Colrow
	protected void GenerateScoreAtColRow(int value, int id, int col, int row) {
		ScoreBehaviour textscore = PoolController.Instance.retrieveScoreFromPool();
		textscore.transform.SetParent(transform);
		
		textscore.transform.localPosition = getBoardPositionWithColRow(col, row);
		textscore.gameObject.SetActive(true);
		
		// Ids without a colour (negative, or past the list) use the last score colour.
		if (id >= scoreColorList.Length || id < 0) {
			id = scoreColorList.Length - 1;
		}

		textscore.Init (value, scoreColorList[id]);
	}
	//=========SCORE END============//

	//=========GAME LOOP============//
	public void pauseGame() {
		
	}
	
	public void resumeGame() {
		
	}
	
	// virtual function for end chain
	public virtual bool isEndGame() {
		// The level ends when every fish has been collected, both those spawned during play and
		// those placed on the board at load.
		return (collectedFishNumber >= gameModel.NUM_OF_FISH_SPAWN + NumOfFishOnBoard);
	}
	
	//=========GAME LOOP END============//

	//=========BASE API============//
	// update obj in array from colrow to newcolrow
	public void updateObjectInList(int col, int row, int newcol, int newrow) {
		// The source cell is cleared after the copy, so the object is never in two cells.
		listCandies[newcol][newrow] = listCandies[col][row];
		listCandies[col][row] = null;
	}
	
	// swap object in board
	public void swapObjectInList(int col, int row, int col2, int row2)
	{
		GameObject temp = listCandies[col2][row2];
		listCandies[col2][row2] = listCandies[col][row];
		listCandies[col][row] = temp;
	}
	
	// set object in list
	public void setObjectInList(GameObject obj, int col, int row)
	{
		listCandies[col][row] = obj;
	}

	// random candy id
	protected int randomCandyId() {
		return candytypeList[Random.Range(0, candytypeList.Length)];
	}

	// load board with map
	public virtual void loadBoard(bool withoutReLoadTiles = false) {
		
		// The tutorial applies only until the player has seen it once.
		isInFirstTimeTutorial = !PlayerData.Current.HaveShowFirstTimesSimulationTutorial;
		
		// Children are found by position: 0 holds tiles, 1 the hint arrow, 2 the chain text and 3
		// the line effects. The prefab's child order must match.
		tilesTransform = transform.GetChild (0);
		hintAnim = transform.GetChild (1).gameObject;
		rewardTextAnim = transform.GetChild (2).GetComponent<RewardTextBehaviour> ();
		// The text is activated just long enough to initialise it, then hidden until a chain
		// reward is shown.
		rewardTextAnim.gameObject.SetActive (true);
		rewardTextAnim.Init ();
		rewardTextAnim.gameObject.SetActive (false);
		
		EffectHolder = transform.GetChild (3);

		candynameList = gameModel.candynamelist;
		candytypeList = gameModel.candyTypeList;
		
		scoreColorList = gameModel.scoreColorList;

		int[][] maptype;
		object[] candyarr = gameModel.mapTile.ToArray();
		listTiles = new int[candyarr.Length][];
		maptype = new int[candyarr.Length][];
		for (int i = 0; i < candyarr.Length; i++) {
			
			List<System.Object> list = (candyarr[i] as List<System.Object>);
			
			listTiles[i] = new int[list.Count];
			maptype[i] = new int[list.Count];
			
			string stringtype = string.Empty;
			string stringtile = string.Empty;
			
			for (int j = 0; j < list.Count; j++) {
				
				// Map values longer than three digits pack an ice-cube level in the first three
				// digits and the tile type in the rest. Shorter values are a tile type with no
				// ice.
				string value = System.Convert.ToInt32(list[j]).ToString();
				
				if (value.Count() > 3) {
					stringtype = value.Substring(0, 3);
					stringtile = value.Substring(3);
					
					maptype[i][j] = System.Convert.ToInt32(stringtype);
					listTiles[i][j] = System.Convert.ToInt32(stringtile);
				} else {
					maptype[i][j] = 0;
					listTiles[i][j] = System.Convert.ToInt32(value);
				}
			}
		}

		// The map is stored as rows of columns (tiles[row][col]), while listCandies is indexed
		// [col][row]. Keep this in mind when indexing either one.
		boardRow = listTiles.Length;
		boardColumn = listTiles[0].Length;
		
		// init array of candies
		listCandies = new GameObject[boardColumn][];
		for (int i = 0; i < boardColumn; i++) {
			listCandies[i] = new GameObject[boardRow];
		}
		
		// init array of top row
		ListTopRow = new int[boardColumn];
		
		boardTileW = gameModel.BOARD_TILE_WIDTH;
		boardTileH = gameModel.BOARD_TILE_HEIGHT;
		
		boardTileWScale = boardTileW * gameModel.GlobalScale;
		boardTileHScale = boardTileH * gameModel.GlobalScale;
		
		// calculate score when explode a candy in each mode
		calculateRewardPoint (rewardPointList);
		
		WorldPosition = transform.position;
		
		// WorldPosition becomes the top-left corner of the scaled board, so touch code can divide
		// offsets by the scaled tile size.
		WorldPosition.x -= (boardColumn * boardTileWScale) / 2;
		WorldPosition.y += (boardRow * boardTileHScale) / 2;
		
		// StartX and StartY are the local centre of cell (0, 0), half a tile in from the top-left
		// edge.
		StartX = -boardTileW * boardColumn / 2 + boardTileW / 2;
		StartY = boardTileH * boardRow / 2 - boardTileH / 2;
		
		numOfDropType = 0;
		numOfFish = 0;
		
		// The flying-load start height is one tile above the camera's top edge.
		sizey = Camera.main.orthographicSize + boardTileH;
		visibleliney = transform.position.y + (boardRow * boardTileH) / 2;
		
		// load border tile
		if (!withoutReLoadTiles) {
			loadBorderTile (listTiles, boardColumn, boardRow);
		}
		
		// load candies
		loadCandies (ref listCandies, listTiles, maptype);
		
		// apply effect for board
		if (!withoutReLoadTiles) {
			transform.localScale *= gameModel.GlobalScale;
		}
	}
	
	// load candy
	protected virtual void loadCandies(ref GameObject[][] candies, int[][] tiles, int[][] iceCubes) {
		
		NumOfFishOnBoard = 0;
		loadCandiesNormal (ref candies, tiles, iceCubes);
	}

	protected void loadCandiesFlying(ref GameObject[][] candies, int[][] tiles) {
		
		int id;
		CandyBehaviour candy;
		
		float tilehigh;
		bool flagTopRow;
		
		for (int col = 0; col < boardColumn; col++) {
			flagTopRow = false;
			tilehigh = boardTileH * boardRow;
			for (int row = 0; row < boardRow; row++) {
				if (IsBoardTileNormalAtColRow (col, row)) {
					id = randomCandyId ();
					
					candy = PoolController.Instance.retrieveCandyFromPool ();
					candy.transform.SetParent (transform);
					
					initCandyFlying (candy, id, col, row, sizey + tilehigh, visibleliney, 0);
					
					candies [col] [row] = candy.gameObject;
					tilehigh -= boardTileH;
					
					if (!flagTopRow) {
						flagTopRow = true;
						ListTopRow [col] = row; 
					}
				} else {
					candies [col] [row] = null;
				}
			}
			
			// A column with no playable tile gets -1, which the refill code skips.
			if (!flagTopRow) {
				ListTopRow [col] = -1; 
			}
		}
	}
	
	protected void loadCandiesNormal(ref GameObject[][] candies, int[][] tiles, int[][] iceCubes) {
		bool flagTopRow;
		
		for (int col = 0; col < boardColumn; col++) {
			
			flagTopRow = false;
			
			// search from bot to surface
			for (int row = 0; row < boardRow; row++) {
				
				if (IsBoardTileNormalAtColRow (col, row)) {
					
					// Cells already filled (for example by a subclass before this call) are kept,
					// not regenerated.
					if (candies [col] [row] == null)
						loadTileCandy (ref candies, tiles [row] [col], iceCubes [row] [col], col, row);
					
					if (!flagTopRow) {
						flagTopRow = true;
						
						//save top tile
						ListTopRow [col] = row; 
					}
				} else {
					candies [col] [row] = null;
				}
			}
			
			if (!flagTopRow) {
				ListTopRow [col] = -1; 
			}
		}
	}
	
	// create the board object for a tile type
	private void loadTileCandy(ref GameObject[][] candies, int type, int iceCube, int col, int row) {
		if (type == gameModel.TILE_TYPE_NORMAL) {
			generateCandyNormal(ref candies, randomCandyId(), col, row, iceCube);
		} else if (type == gameModel.TILE_TYPE_NORMAL_CANDY_TYPE1 ||
			type == gameModel.TILE_TYPE_NORMAL_CANDY_TYPE2 ||
				type == gameModel.TILE_TYPE_NORMAL_CANDY_TYPE3 ||
				type == gameModel.TILE_TYPE_NORMAL_CANDY_TYPE4 ||
				type == gameModel.TILE_TYPE_NORMAL_CANDY_TYPE5) {
			generateCandyNormal(ref candies, type - 51, col, row, iceCube);
		} else if (type == gameModel.TILE_TYPE_NORMAL_WITHOUT_CANDY) {
			candies[col][row] = null;
		}
		// special square special candy
		else if (type == gameModel.TILE_TYPE_SPECIAL_SQUARE) {
			generateCandySpecial(ref candies, randomCandyId(), col, row, CandyBehaviour.POWER_SQUARE, iceCube);
		} 
		// special line special candy
		else if (type == gameModel.TILE_TYPE_SPECIAL_LINE) {
			// Range(2, 4) returns 2 or 3, which picks one of the two line orientations at random.
			generateCandySpecial(ref candies, randomCandyId(), col, row, Random.Range(2, 4), iceCube);
		} 
		else if (type == gameModel.TILE_TYPE_SPECIAL_LINE_VER) {
			generateCandySpecial(ref candies, randomCandyId(), col, row, CandyBehaviour.POWER_LINE_TOP_DOWN, iceCube);
		} 
		else if (type == gameModel.TILE_TYPE_SPECIAL_LINE_HOR) {
			generateCandySpecial(ref candies, randomCandyId(), col, row, CandyBehaviour.POWER_LINE_LEFT_RIGHT, iceCube);
		} 
		// special shepe special candy
		else if (type == gameModel.TILE_TYPE_SPECIAL_SPHERE) {
			generateCandySpecial(ref candies, randomCandyId(), col, row, CandyBehaviour.POWER_SPHERE, iceCube);
		} else if (type == gameModel.TILE_TYPE_LADYBUG_LVL1) {
			generateBlocker11(ref candies, col, row, 5);
		} else if (type == gameModel.TILE_TYPE_LADYBUG_LVL2) {
			generateBlocker11(ref candies, col, row, 4);
		} else if (type == gameModel.TILE_TYPE_LADYBUG_LVL3) {
			generateBlocker11(ref candies, col, row, 3);
		} else if (type == gameModel.TILE_TYPE_LADYBUG_LVL4) {
			generateBlocker11(ref candies, col, row, 2);
		} else if (type == gameModel.TILE_TYPE_LADYBUG_LVL5) {
			generateBlocker11(ref candies, col, row, 1);
		} else if (type == gameModel.TILE_TYPE_CANDY_IN_TRAP) {
			generateCandyNormalBlock(ref candies, randomCandyId(), col, row);
		} else if (type == gameModel.TILE_TYPE_SPECIAL_SQUARE_IN_TRAP) {
			generateCandySpecialBlock(ref candies, randomCandyId(), col, row, CandyBehaviour.POWER_SQUARE);
		} else if (type == gameModel.TILE_TYPE_SPECIAL_LINE_IN_TRAP) {
			generateCandySpecialBlock(ref candies, randomCandyId(), col, row, Random.Range(2, 4));
		} else if (type == gameModel.TILE_TYPE_SPECIAL_LINE_VER_IN_TRAP) {
			generateCandySpecialBlock(ref candies, randomCandyId(), col, row, CandyBehaviour.POWER_LINE_TOP_DOWN);
		} else if (type == gameModel.TILE_TYPE_SPECIAL_LINE_HOR_IN_TRAP) {
			generateCandySpecialBlock(ref candies, randomCandyId(), col, row, CandyBehaviour.POWER_LINE_LEFT_RIGHT);
		} else if (type == gameModel.TILE_TYPE_SPECIAL_SPHERE_IN_TRAP) {
			generateCandySpecialBlock(ref candies, randomCandyId(), col, row, CandyBehaviour.POWER_SPHERE);
		} else if (type == gameModel.TILE_TYPE_FEED) {
			generateFish(ref candies, randomCandyId(), col, row, iceCube);
		} else if (type == gameModel.TILE_TYPE_FEED_IN_TRAP) {
			generateFishBlock(ref candies, randomCandyId(), col, row);
		} else if (type == gameModel.TILE_TYPE_ROCK_LV1) {
			generateRock(ref candies, col, row, 1);
		} else if (type == gameModel.TILE_TYPE_ROCK_LV2) {
			generateRock(ref candies, col, row, 2);
		} else if (type == gameModel.TILE_TYPE_ROCK_LV3) {
			generateRock(ref candies, col, row, 3);
		} else if (type == gameModel.TILE_TYPE_METAL) {
			generateMetal(ref candies, col, row);
		} else if (type == gameModel.TILE_TYPE_BAKING_CUPCAKE_LV1) {
			generateCupcake(ref candies, col, row, 1, iceCube);
		} else if (type == gameModel.TILE_TYPE_BAKING_CUPCAKE_LV2) {
			generateCupcake(ref candies, col, row, 2, iceCube);
		} else if (type == gameModel.TILE_TYPE_BAKING_CUPCAKE_LV3) {
			generateCupcake(ref candies, col, row, 3, iceCube);
		} else if (type == gameModel.TILE_TYPE_BAKING_CUPCAKE_LV4) {
			generateCupcake(ref candies, col, row, 4, iceCube);
		} else if (type == gameModel.TILE_TYPE_BAKING_CUPCAKE_LV5) {
			generateCupcake(ref candies, col, row, 5, iceCube);
		} else if (type == gameModel.TILE_TYPE_BAKING_CUPCAKE_LV6) {
			generateCupcake(ref candies, col, row, 6, iceCube);
		} else if (type == gameModel.TILE_TYPE_BAKING_JAMJAR) {
			generateJamjar(ref candies, col, row, iceCube);
		} else if (type == gameModel.TILE_TYPE_BAKING_COOKIE_LV1) {
			generateCookie(ref candies, col, row, 1, iceCube);
		} else if (type == gameModel.TILE_TYPE_BAKING_COOKIE_LV2) {
			generateCookie(ref candies, col, row, 2, iceCube);
		}
	}
	
	public void debugSetSpecial() {
		
	}

	// check tile exist of not
	private bool isTileNormal(int[][] borders, int col, int row) {
		
		// The border grid is indexed [col][row] and padded by one cell on every side. Anything
		// outside it counts as no tile.
		if (col < 0 || col >= borders.Length || row < 0 || row >= borders[0].Length)
			return false;
		
		return (borders[col][row] != 0);
	}

	// board tile is seperated
	// this function load all tile and create a tile border oround board tile
	private void loadBorderTile(int[][] tiles, int numCol, int numRow) {
		
		int numBorderCol = numCol + 2;
		// A one-cell empty ring is added around the map, so edge tiles also get border pieces.
		int numBorderRow = numRow + 2;
		
		StartBorderX = -boardTileW * numBorderCol / 2 + boardTileW / 2;
		StartBorderY = boardTileH * numBorderRow / 2 - boardTileH / 2;
		
		int[][] borders = new int[numBorderCol][];
		
		// load border
		for (int i = 0; i < borders.Length; i++) {
			borders[i] = new int[numBorderRow];
		}
		
		// int left and right column
		for (int j = 0; j < borders[numBorderCol - 1].Length; j++) {
			borders[0][j] = 0;
			borders[numBorderCol - 1][j] = 0;
		}
		
		// int top and bot row
		for (int i = 0; i < borders.Length; i++) {
			borders[i][0] = 0;
			borders[i][numBorderRow - 1] = 0;
		}
		
		// border param
		for (int c = 1; c < numBorderCol - 1; c++) {
			for (int r = 1; r < numBorderRow - 1; r++) {
				// This converts from the map's [row][col] layout to the border's [col][row]
				// layout, shifted by one for the padding.
				borders[c][r] = tiles[r - 1][c - 1];
			}
		}
		
		mapBorderTile(borders, numBorderCol, numBorderRow);
	}

	// virtual function, overwridded by child class
	protected virtual void mapBorderTile(int[][] borders, int borderCol, int borderRow) {
		int type;
		for (int col = 0; col < borderCol; col++) {
			for (int row = 0; row < borderRow; row++) {
				type = borders[col][row];
				if (type == gameModel.TILE_TYPE_EMPTY) {
					applyBorderTile(borders, borderCol, borderRow, col, row, type);
				} else {
					createTileBorderNormal (col, row);
				}
			}
		}
	}
	
	// check tile around to determine what kind of the tile need to build
	protected void applyBorderTile(int[][] borders, int borderCol, int borderRow, int col, int row, int tileval) {
		
		int count = 0;
		
		bool left = isTileNormal(borders, col - 1, row);
		
		if (left)
			count += 1;
		
		bool top = isTileNormal(borders, col, row - 1);
		
		if (top)
			count += 1;
		
		bool right = isTileNormal(borders, col + 1, row);
		
		if (right)
			count += 1;
		
		bool down = isTileNormal(borders, col, row + 1);
		
		if (down)
			count += 1;
		
		// The number of playable neighbours picks the border piece. The flags then set its
		// rotation, and diagonal neighbours add corner pieces.
		if (count == 4)
			applyBorderType4(col, row);
		else if (count == 3)
			applyBorderType3(col, row, left, top, right, down);
		else if (count == 2)
			applyBorderType2(borders, col, row, left, top, right, down);
		else if (count == 1)
			applyBorderType1(borders, col, row, left, top, right, down);
		else
			applyBorderCorner(borders, col, row, left, top, right, down);	
	}

	// type 4
	private void applyBorderType4(int col, int row) {
		createTileBorderType4(col, row);
	}

	// type 3
	private void applyBorderType3(int col, int row, bool left, bool top, bool right, bool down) {
		if (left && top && right) {
			createTileBorderType3(col, row, 90f);
		} else if (top && right && down) {
			createTileBorderType3(col, row, 0f);
		} else if (right && down && left) {
			createTileBorderType3(col, row, 270f);
		} else {
			createTileBorderType3(col, row, 180f);
		}
	}

	// type 2
	private void applyBorderType2(int[][] borders, int col, int row, bool left, bool top, bool right, bool down) {
		if (left && top) {
			createTileBorderType2(col, row, 90f);
			
			if (isTileNormal(borders, col + 1, row + 1))
				createTileBorderCorner(col, row, 180f);
		} else if (top && right) {
			createTileBorderType2(col, row, 0f);
			
			if (isTileNormal(borders, col - 1, row + 1))
				createTileBorderCorner(col, row, 90f);
		} else if (right && down) {
			createTileBorderType2(col, row, 270f);
			
			if (isTileNormal(borders, col - 1, row - 1))
				createTileBorderCorner(col, row, 0f);
		} else if (down && left) {
			createTileBorderType2(col, row, 180f);
			
			if (isTileNormal(borders, col + 1, row - 1))
				createTileBorderCorner(col, row, 270f);
		} else if (left && right) {
			createTileBorderBar(col, row, 270f);
			createTileBorderBar(col, row, 90f);
		} else if (top && down) {
			createTileBorderBar(col, row, 0f);
			createTileBorderBar(col, row, 180f);
		}
	}

	// type 1
	private void applyBorderType1(int[][] borders, int col, int row, bool left, bool top, bool right, bool down) {
		if (left) {
			createTileBorderBar(col, row, 90f);
			
			if (isTileNormal(borders, col + 1, row - 1))
				createTileBorderCorner(col, row, 270f);
			
			if (isTileNormal(borders, col + 1, row + 1))
				createTileBorderCorner(col, row, 180f);
		} else if (top) {
			createTileBorderBar(col, row, 0f);
			
			if (isTileNormal(borders, col - 1, row + 1))
				createTileBorderCorner(col, row, 90f);
			
			if (isTileNormal(borders, col + 1, row + 1))
				createTileBorderCorner(col, row, 180f);
		} else if (right) {
			createTileBorderBar(col, row, 270f);
			
			if (isTileNormal(borders, col - 1, row - 1))
				createTileBorderCorner(col, row, 0f);
			
			if (isTileNormal(borders, col - 1, row + 1))
				createTileBorderCorner(col, row, 90f);
		} else {
			createTileBorderBar(col, row, 180f);
			
			if (isTileNormal(borders, col - 1, row - 1))
				createTileBorderCorner(col, row, 0f);
			
			if (isTileNormal(borders, col + 1, row - 1))
				createTileBorderCorner(col, row, 270f);
		}
	}

	// corner
	private void applyBorderCorner(int[][] borders, int col, int row, bool left, bool top, bool right, bool down) {
		if (isTileNormal(borders, col - 1, row - 1))
			createTileBorderCorner(col, row, 0f);
		
		if (isTileNormal(borders, col + 1, row - 1))
			createTileBorderCorner(col, row, 270f);
		
		if (isTileNormal(borders, col - 1, row + 1))
			createTileBorderCorner(col, row, 90f);
		
		if (isTileNormal(borders, col + 1, row + 1))
			createTileBorderCorner(col, row, 180f);
	}

	// for different type of tile, tile will have different appearance
	protected GameObject createTileBorderNormal(int col, int row)	{
		GameObject tile = Instantiate(Resources.Load("prefabs/puzzle/tile/tilenormal")) as GameObject;
		tile.transform.SetParent(tilesTransform.transform);
		tile.transform.localPosition = getBorderPositionWithColRow(col, row);
		return tile;
	}
	
	private GameObject createTileBorderType4(int col, int row) {
		GameObject tile = Instantiate(Resources.Load("prefabs/puzzle/tile/tilehole4")) as GameObject;
		tile.transform.SetParent(tilesTransform.transform);
		tile.transform.localPosition = getBorderPositionWithColRow(col, row);
		return tile;
	}
	
	private GameObject createTileBorderType3(int col, int row, float angle) {
		GameObject tile = Instantiate(Resources.Load("prefabs/puzzle/tile/tilehole3")) as GameObject;
		tile.transform.SetParent(tilesTransform.transform);
		tile.transform.localPosition = getBorderPositionWithColRow(col, row);
		tile.transform.localRotation = Quaternion.Euler(0, 0, angle);
		return tile;
	}
	
	private GameObject createTileBorderType2(int col, int row, float angle) {
		GameObject tile = Instantiate(Resources.Load("prefabs/puzzle/tile/tilehole2")) as GameObject;
		tile.transform.SetParent(tilesTransform.transform);
		tile.transform.localPosition = getBorderPositionWithColRow(col, row);
		tile.transform.localRotation = Quaternion.Euler(0, 0, angle);
		return tile;
	}
	
	private GameObject createTileBorderBar(int col, int row, float angle) {
		GameObject tile = Instantiate(Resources.Load("prefabs/puzzle/tile/tileholebar")) as GameObject;
		tile.transform.SetParent(tilesTransform.transform);
		tile.transform.localPosition = getBorderPositionWithColRow(col, row);
		tile.transform.localRotation = Quaternion.Euler(0, 0, angle);
		return tile;
	}
	
	private GameObject createTileBorderCorner(int col, int row, float angle) {
		GameObject tile = Instantiate(Resources.Load("prefabs/puzzle/tile/tileholecorner")) as GameObject;
		tile.transform.SetParent(tilesTransform.transform);	
		tile.transform.localPosition = getBorderPositionWithColRow(col, row);
		tile.transform.localRotation = Quaternion.Euler(0, 0, angle);
		return tile;
	}
	
	// get calculation for border
	private Vector3 getBorderPositionWithColRow(int col, int row) {
		Vector3 position = new Vector3();
		position.x = StartBorderX + col * boardTileW;
		position.y = StartBorderY - row * boardTileH;
		position.z = transform.position.z;		
		return position;
	}
	
	// check board hile tile is normal
	public bool IsBoardTileNormalAtColRow(int col, int row) {
		// Any non-zero tile value is playable, and 0 is a hole.
		return listTiles[row][col]!=0;
	}
	
	// check board cell is hole
	public bool IsBoardHaveHoleAtColRow(int col, int row) {
		// Cells off the board count as holes, so diagonal-fill checks at the edges treat them as
		// blocking.
		if (col < 0 || col >= listTiles[0].Length || row < 0 || row >= listTiles.Length) {
			return true;
		}
		
		return listTiles[row][col] == 0;
	}
	
	// check board cell is ladybug tile
	private bool isBoardTileLadyBugAtColRow(int col, int row) {
		return listTiles[row][col] == 10;
	}
	
	// check board cell is gift tile
	private bool isBoardTileBentoAtColRow(int col, int row) {
		return listTiles[row][col] == 11;
	}
	//===================GENERATE CANDIES====================//
	
	public void generateCandyFish(int id, int col, int row) {

		CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool ();
		candy.transform.SetParent (transform);
		
		initCandyNormal(candy, id, col, row, true);

		candy.normalCatchOut ();
	}

	public void generateCandyCollect(int id, int col, int row, bool isFish, Transform desTrasform) {
		
		CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool ();
		candy.transform.SetParent (transform);
		
		initCandyNormal(candy, id, col, row, isFish);
		
		candy.bakingCatchOut(desTrasform);
	}
	
	// generate a new candy to fill candy 
	public virtual void generateCandyNewGen(int col, int row, float sy) {
		
		int id;
		
		// In the tutorial, colours come from a fixed looping sequence, so the scripted matches
		// always appear.
		if (isInFirstTimeTutorial) {
			id = tutorialcandyid[tutorialIndex];
			
			tutorialIndex++;
			
			// The tutorial sequence wraps around to the start when it runs out.
			if (tutorialIndex >= tutorialcandyid.Length) {
				tutorialIndex = 0;
			}
			
		} else {
			id = randomCandyId ();
		}

		CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool ();
		candy.transform.SetParent (transform);	
		candy.transform.localScale = Vector3.one;

		// A cookie replaces the candy only while fewer than the level's spawn limit have been
		// made. The candy taken from the pool is then not placed in the grid.
		if (gameModel.cookie != null && gameModel.cookie.SpawnNum > numOfCookie && GameUtils.randomPercent(gameModel.cookie.SpawnRate)) {
			GenNewCookie(ref listCandies, col, row);
			numOfCookie++;
		} else {
			// Fish spawn at a set chance until the level's spawn count is reached. isEndGame and
			// the reward totals depend on this count.
			if (numOfFish < gameModel.NUM_OF_FISH_SPAWN && GameUtils.randomPercent(gameModel.FISH_SPAWN_PERCENT)) {
				initCandyGen(candy, id, col, row, sy, true); 
				numOfFish++;
			} else {
				initCandyGen(candy, id, col, row, sy, false); 
			}
			
			listCandies[col][row] = candy.gameObject;
		}
	}
	
	// bake cookie on board randomly
	protected virtual void GenNewCookie(ref GameObject[][] candies, int col, int row) {
		if (gameModel.cookie != null) {
			int lv;
			if (gameModel.cookie.SpawnLevel == 0) {
				// With SpawnLevel 0, the cookie level is random: 1 or 2.
				lv = Random.Range(1, 3);
			} else {
				lv = gameModel.cookie.SpawnLevel;
			}
			
			generateCookie(ref candies, col, row, lv, 0);
		}
	}

	private CandyBehaviour generateCandyNormalBlock(ref GameObject[][] candies, int id, int col, int row) {
		
		CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool ();
		candy.transform.SetParent (transform);
		initCandyNormal(candy, id, col, row, false);
		
		candies[col][row] = candy.gameObject;
		
		GameObject obj = Instantiate (Resources.Load ("prefabs/puzzle/bento")) as GameObject;
		obj.transform.SetParent (candy.transform);
		obj.transform.localPosition = Vector3.zero;
		
		SpineAnimationBehaviour blockAnim = obj.GetComponent<SpineAnimationBehaviour> ();
		blockAnim.Init ();
		candy.block(blockAnim);
		
		// Trapped candies are tracked in currentCross, so neighbouring hits and diagonal refills
		// take them into account.
		currentCross.Add(candy);
		
		return candy;
	}
	
	private void generateCandySpecialBlock(ref GameObject[][] candies, int id, int col, int row, int pow) {
		
		CandyBehaviour candy = generateCandyNormalBlock (ref candies, id, col, row);
		candy.setPowerCandy(pow);
	}
	
	private CandyBehaviour generateCandyNormal(ref GameObject[][] candies, int id, int col, int row, int iceCubeLv) {
		
		CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool ();
		candy.transform.SetParent (transform);
		candy.transform.localScale = Vector3.one;
		
		initCandyNormal(candy, id, col, row, false);

		candies[col][row] = candy.gameObject;

		if (iceCubeLv > 0) {
			GameObject icecube = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/IceCube"));
			IceCubeBehaviour boardIceCube = icecube.GetComponent<IceCubeBehaviour> ();
			boardIceCube.InitIceCube (candy, iceCubeLv);
			currentCross.Add(candy);
		}
		
		return candy;
	}
	
	private void generateCandySpecial(ref GameObject[][] candies, int id, int col, int row, int pow, int iceCubeLv) {
		CandyBehaviour candy = generateCandyNormal(ref candies, id, col, row, iceCubeLv);
		candy.setPowerCandy(pow);
	}

	private void generateBlocker11(ref GameObject[][] candies, int col, int row, int level) {
		
		GameObject blocker = Instantiate (Resources.Load ("prefabs/puzzle/blocker11")) as GameObject;
		blocker.transform.SetParent (transform);
		blocker.transform.localScale = Vector3.one;
		
		Blocker11Behaviour blockerBehaviour = blocker.GetComponent<Blocker11Behaviour> ();
		
		blockerBehaviour.transform.localPosition = getBoardPositionWithColRow (col, row);

		blockerBehaviour.Init (10, col, row, level);
		
		candies[col][row] = blocker;
		
		currentCross.Add(blockerBehaviour);
	}
	
	// generate a rock
	public void generateRock(ref GameObject[][] candies, int col, int row, int lv) {
		
		GameObject rock = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/rock"));
		rock.transform.SetParent (transform);
		rock.transform.localScale = Vector3.one;

		RockBehaviour rockBehaviour = rock.GetComponent<RockBehaviour> ();
		rockBehaviour.transform.localPosition = getBoardPositionWithColRow (col, row);
		rockBehaviour.Init (11, col, row, lv);
		
		candies[col][row] = rock;
		currentCross.Add(rockBehaviour);
	}

	// generate a metal
	public void generateMetal(ref GameObject[][] candies, int col, int row) {
		
		GameObject metal = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/metal"));
		metal.transform.SetParent (transform);
		metal.transform.localScale = Vector3.one;
		
		MetalBehaviour metalBehaviour = metal.GetComponent<MetalBehaviour> ();
		metalBehaviour.transform.localPosition = getBoardPositionWithColRow (col, row);
		metalBehaviour.Init (11, col, row);
		
		candies[col][row] = metal;
		currentCross.Add(metalBehaviour);
	} 
	
	private CandyBehaviour generateFish(ref GameObject[][] candies, int id, int col, int row, int iceCubeLv) {
		
		CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool ();
		candy.transform.SetParent (transform);
		candy.transform.localScale = Vector3.one;
		
		initCandyNormal(candy, id, col, row, true);
		
		candies[col][row] = candy.gameObject;
		
		// Each fish placed at load raises the goal total used by isEndGame and getMaxReward.
		NumOfFishOnBoard++;
		
		if (iceCubeLv > 0) {
			GameObject icecube = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/IceCube"));
			IceCubeBehaviour boardIceCube = icecube.GetComponent<IceCubeBehaviour> ();
			boardIceCube.InitIceCube (candy, iceCubeLv);
			currentCross.Add(candy);
		}
		
		return candy;
	}
	
	private CandyBehaviour generateFishBlock(ref GameObject[][] candies, int id, int col, int row) {
		
		CandyBehaviour candy = generateFish (ref candies, id, col, row, 0);
		
		GameObject obj = Instantiate (Resources.Load ("prefabs/puzzle/bento")) as GameObject;
		obj.transform.SetParent (candy.transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		
		SpineAnimationBehaviour blockAnim = obj.GetComponent<SpineAnimationBehaviour> ();
		blockAnim.Init ();
		candy.block(blockAnim);
		
		currentCross.Add(candy);
		
		return candy;
	}
	
	// generate new candy type drop
	public void generateCandyNewGenDropType(int id, int col, int row, float sy) {
		GameObject drop = Instantiate (Resources.Load ("prefabs/puzzle/drop")) as GameObject;
		drop.transform.SetParent (transform);
		drop.transform.localScale = Vector3.one;
		
		setObjectPosition (drop.transform, col, row, sy);
		
		DropBehaviour dropObj = drop.GetComponent<DropBehaviour>();
		dropObj.InitGen (id, col, row, candynameList[id], getBoardPositionWithColRow(col, row));
		
		listCandies[col][row] = drop;
	} 
	
	// generate cupcacke
	public void generateCupcake(ref GameObject[][] candies, int col, int row, int lv, int iceCubeLv) {
		
		GameObject obj = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/cupcake"));
		obj.transform.SetParent (transform);
		obj.transform.localScale = Vector3.one;
		
		CupcakeBehaviour cupcake = obj.GetComponent<CupcakeBehaviour> ();
		cupcake.transform.localPosition = getBoardPositionWithColRow (col, row);
		cupcake.Init(14, col, row, lv);
		
		candies [col] [row] = obj;
		currentCross.Add(cupcake);
		
		if (iceCubeLv > 0) {
			GameObject icecube = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/IceCube"));
			IceCubeBehaviour boardIceCube = icecube.GetComponent<IceCubeBehaviour> ();
			boardIceCube.InitIceCube(cupcake, iceCubeLv);
		}
	}
	
	public void generateCookie(ref GameObject[][] candies, int col, int row, int lv, int iceCubeLv) {
		
		GameObject obj = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/cookie"));
		obj.transform.SetParent (transform);
		obj.transform.localScale = Vector3.one;
		
		CookieBehaviour cookie = obj.GetComponent<CookieBehaviour> ();
		cookie.transform.localPosition = getBoardPositionWithColRow (col, row);
		cookie.Init(17, col, row, lv);
		
		candies [col] [row] = obj;
		
		if (iceCubeLv > 0) {
			// Cookies and jam jars are tracked for cross handling only when they are frozen.
			currentCross.Add(cookie);
			
			GameObject icecube = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/IceCube"));
			IceCubeBehaviour boardIceCube = icecube.GetComponent<IceCubeBehaviour> ();
			boardIceCube.InitIceCube(cookie, iceCubeLv);
		}
	}
	
	public void generateJamjar(ref GameObject[][] candies, int col, int row, int iceCubeLv) {
		
		GameObject obj = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/jamjar"));
		obj.transform.SetParent (transform);
		obj.transform.localScale = Vector3.one;
		
		JamjarBehaviour jamjar = obj.GetComponent<JamjarBehaviour> ();
		jamjar.transform.localPosition = getBoardPositionWithColRow (col, row);
		jamjar.Init(15, col, row, true);
		
		candies [col] [row] = obj;
		
		if (iceCubeLv > 0) {
			currentCross.Add(jamjar);
			
			GameObject icecube = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/IceCube"));
			IceCubeBehaviour boardIceCube = icecube.GetComponent<IceCubeBehaviour> ();
			boardIceCube.InitIceCube(jamjar, iceCubeLv);
		}
	}
	// set transform3d position
	protected void setObjectPosition(Transform obj, int col, int row, float starty) {
		Vector3 pos = getBoardPositionWithColRow (col, row);
		pos.y = starty;
		obj.localPosition = pos;
	}
	
	// init candy spec
	private void initCandyFlying(CandyBehaviour candy, int id, int col, int row, float starty, float visibleliney, float delay) {
		
		setObjectPosition (candy.transform, col, row, starty);
		candy.gameObject.SetActive (true);
		candy.InitFLying (id, col, row, candynameList[id], getBoardPositionWithColRow(col, row), delay, visibleliney);
		candy.setAlpha (0f);
	}
	
	// init candy gen
	protected void initCandyGen(CandyBehaviour candy, int id, int col, int row, float starty, bool isFish) {

		setObjectPosition (candy.transform, col, row, starty);
		candy.gameObject.SetActive (true);
		candy.InitGen (id, col, row, candynameList[id], getBoardPositionWithColRow(col, row), isFish);
	}
	
	// init candy normal
	protected void initCandyNormal(CandyBehaviour candy, int id, int col, int row, bool isFish) {
		candy.transform.localPosition = getBoardPositionWithColRow (col, row);
		candy.gameObject.SetActive (true);
		candy.InitNormal (id, col, row, candynameList[id], isFish);
	}
	
	// remove candy in list
	public void returnToPool(CandyBehaviour candy) {
		
		// The ice cube is destroyed before the candy returns to the pool, so a reused candy never
		// carries old ice.
		if (candy.iceCube != null) {
			candy.iceCube.Destroy ();
		}

		listCandies [candy.mCol] [candy.mRow] = null;
		PoolController.Instance.returnToPool(candy);
	}

	//===================GENERATE CANDIES END====================//
	
	// setup board
	public virtual void setUp()
	{	
		// setUp must run before loadBoard, because loadBoard reads gameModel, and Instance is null
		// until this runs.
		mInstance = this;
		gameModel = GameModel.Instance;
	}
	
	// collect reward
	public virtual void collectReward(int id) {
		collectedFishNumber++;
		GameInstanceBehaviour.Instance.addReward(1);
		
		PlayerData.Current.numOfFishCollected++;
	}
	
	// get collect transform
	public virtual Transform GetDestinatonCollectTransform(int id) {
		return null;
	}

	// view goal board
	public virtual void showGoalBoard() {
		
		isFinishShowGoal = false;
		
		GameObject board = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/DialogGoalBoardFeed"));
		
		// scale full screen
		board.transform.localScale *= gameModel.GlobalScale;
		
		// move to center
		board.transform.position = Vector3.zero;
		
		Text desctext = AppManager.SafeGetChildComponent <Text> (board.transform, 0, 2);
		desctext.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		desctext.text = Singleton<GameText>.Instance.TEXT_GOAL_FISH_DESC;
		
		Text titletext = AppManager.SafeGetChildComponent <Text> (board.transform, 0, 1, 0);
		titletext.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		titletext.text = Singleton<GameText>.Instance.TEXT_GOAL_TITLE;
		
		StartCoroutine (showGoalBoardProcess (board, 3f));	
	}
	
	protected IEnumerator showGoalBoardProcess(GameObject board, float time) {
		
		yield return new WaitForSeconds (time);
		
		Destroy (board);
		
		isFinishShowGoal = true;
	}
	
	public bool IsFinishShowGoal() {
		return isFinishShowGoal;
	}

	// reach more turn
	public bool IsFinishShowMoreTurn() {
		return isFinishShowMoreTurn;
	}

	public bool IsPurchaseMoreTurnSuccess() {
		return isPurchaseMoreTurnSuccess;
	}

	// show more turn
	public virtual void showMoreTurnBoard() {
		
		isFinishShowMoreTurn = false;
		
		isPurchaseMoreTurnSuccess = false;
		
		GameInstanceBehaviour.Instance.resourceHUD.SetActive (true);
		
		if (IsBoardTouchable) {
			IsBoardTouchable = false;
		}
		
		DialogMoreTurnBehaviour diag = AppManager.ShowDialog<DialogMoreTurnBehaviour> ("prefabs/puzzle/dialog/DialogMoreTurn");
		
		// The dialog is shown with the number of fish still to collect.
		diag.loadMoreTurnFeedReward (getRemainReward ());
	} 
	
	public void purchaseMoreTurnSuccess() {
		isFinishShowMoreTurn = true;
		
		isPurchaseMoreTurnSuccess = true;
		
		GameInstanceBehaviour.Instance.black.turnOff ();
		
		GameInstanceBehaviour.Instance.resourceHUD.SetActive (false);
		
		GameInstanceBehaviour.Instance.inGameAnalyticsData.MoreTurnUsed += 1;
		
		Singleton<AnalyticManager>.Instance.SetMoreTurnUseEvent (GameModel.Instance.mapId);
	}
	
	public void purchaseMoreTurnCancel() {
		isFinishShowMoreTurn = true;
		
		isPurchaseMoreTurnSuccess = false;
		
		GameInstanceBehaviour.Instance.black.turnOff ();
		
		GameInstanceBehaviour.Instance.resourceHUD.SetActive (false);
	}
	
	// shuffle board
	// check if all candies on board have finished to shuffle
	public bool IsFinishShuffle() {
		return isFinishShuffle;
	}
	
	// shuffle board
	public void shuffle() {
		
		isFinishShuffle = false;
		
		GameObject obj = Instantiate (Resources.Load ("prefabs/puzzle/shuffle")) as GameObject;
		
		// scale full screen
		obj.transform.localScale *= gameModel.GlobalScale;
		
		// move to center
		obj.transform.position = Vector3.zero;
		
		SpineAnimationBehaviour spineAnim = obj.GetComponent<SpineAnimationBehaviour> ();
		spineAnim.Init ();
		
		StartCoroutine (updateTimeBeforeShuffleBoard (spineAnim));
	}
	
	// update time before shuffle board
	private System.Collections.IEnumerator updateTimeBeforeShuffleBoard(SpineAnimationBehaviour shuffleAnim) {
		// wait for the appear animation
		while (!shuffleAnim.IsEndOfAnimation()) {
			yield return null;
		}

		Singleton<SoundController>.Instance.playSound(33);
		
		shuffleAnim.resetAnimation(true);
		shuffleAnim.setAnim("Shuffle_idle", true);
		shuffleBoard ();
		
		StartCoroutine (shuffleBoardProcess (shuffleAnim));
	}
	
	// swap normal candies randomly in pairs
	public void shuffleBoard() {
		shuffleList.Clear ();

		CandyBehaviour candy;
		for (int col = 0; col < boardColumn; col++) {
			for (int row = 0; row < boardRow; row++) {
				candy = getCandyScriptWithColRow(col, row);
				
				// Only plain, untrapped, non-fish candies are shuffled. Specials, fish and trapped
				// candies keep their cells.
				if (candy != null && !candy.isBlock && !candy.isfish && candy.mPow <= CandyBehaviour.POWER_NONE) {
					shuffleList.Add(candy);
				}
			}
		}
		
		// copy list to pick pairs
		shuffleCopyList = shuffleList.ToList();
		
		// Candies are paired at random, and each pair trades cells. Both are then removed, so
		// every candy moves at most once.
		while (shuffleCopyList.Count > 0) {
			candy = shuffleCopyList[0];
			
			// if there are only one candy, shuffle to the orginial position
			if (shuffleCopyList.Count == 1) {
				// With an odd count, the last candy is shuffled in place so it still plays the
				// animation and reports that it arrived.
				candy.shuffle(candy.mCol, candy.mRow, transform.position);
				return;
			}
			
			// swap if there are more than 2 candies
			int col = UnityEngine.Random.Range(1, shuffleCopyList.Count);
			CandyBehaviour candy2 = shuffleCopyList[col];
			swapObjectShuffle (candy, candy.mCol, candy.mRow, candy2, candy2.mCol, candy2.mRow);
			
			// The higher index is removed first, so index 0 still points at the first candy.
			shuffleCopyList.RemoveAt(col);
			shuffleCopyList.RemoveAt(0);
		}
	}
	
	// swap candies in shuffle process
	private void swapObjectShuffle(CandyBehaviour candy1, int col1, int row1, CandyBehaviour candy2, int col2, int row2) {
		candy1.shuffle (col2, row2, transform.position);
		candy2.shuffle (col1, row1, transform.position);
		swapObjectInList (col1, row1, col2, row2);
	}
	
	// wait all candies reach shuffle destination
	private System.Collections.IEnumerator shuffleBoardProcess(SpineAnimationBehaviour shuffleAnim) {
		while (!IsAllCandyReachShuffleDestination()) {
			yield return null;
		}
		
		backToPositionBoardShuffle ();
		
		StartCoroutine (backToPositionProcess (shuffleAnim));
	}
	// move candies to orgianl position
	public void backToPositionBoardShuffle() {
		CandyBehaviour candy;
		for (int i = 0; i < shuffleList.Count; i++) {
			// move to distance and vice versa
			candy = shuffleList [i];
			candy.backToPosition (getBoardPositionWithColRow(candy.mCol, candy.mRow));
		}
	}
	
	// move to original position process
	private System.Collections.IEnumerator backToPositionProcess(SpineAnimationBehaviour shuffleAnim) {
		// The banner leaves only after every candy has settled.
		while (!IsAllCandyInNormalState()) {
			yield return null;
		}
		
		shuffleAnim.resetAnimation(true);
		shuffleAnim.setAnim("Shuffle_disappear");
		
		isFinishShuffle = true;
	}
	
	// check all candies to be moved to distance
	public bool IsAllCandyReachShuffleDestination() {
		for (int i = 0; i < shuffleList.Count; i++) {
			CandyBehaviour candy = shuffleList [i];
			if (!candy.reachShuffleDestination) {
				return false;
			}
		}
		
		return true;
	}
	
	// check if board show meow board or not
	public bool IsFinishShowMeoWBoard() {
		return isFinishShowMeoWBoard;
	}
	
	public bool HaveShowMeoWBoard() {
		return haveShowMeoWBoard;
	}
	
	// show meow board 
	public void showMeoWBoard() {
		haveShowMeoWBoard = true;
		
		isFinishShowMeoWBoard = false;
		
		Singleton<SoundController>.Instance.playBackgroundMusic (37, true);
		
		GameObject remainMoveBoard = (GameObject)Instantiate (Resources.Load ("prefabs/puzzle/remainMove"));
		
		// scale full screen
		remainMoveBoard.transform.localScale *= GameModel.Instance.GlobalScale;
		
		// move to center
		remainMoveBoard.transform.position = Vector3.zero;
		
		StartCoroutine (meoWBoardSoundProcess ());
		
		// The remaining-moves banner stays for 2.3 seconds, then the end sequence may continue.
		StartCoroutine (meoWBoardProcess (remainMoveBoard, 2.3f));
	}
	
	// meow sound
	private System.Collections.IEnumerator meoWBoardSoundProcess() {
		yield return new WaitForSeconds (0.5f);
		Singleton<SoundController>.Instance.playSound(21);
		
		yield return new WaitForSeconds (0.15f);
		Singleton<SoundController>.Instance.playSound(22);
	}
	
	// meow board write, coroutine for process
	private System.Collections.IEnumerator meoWBoardProcess(GameObject remainMoveBoard, float timeendanim) {
		yield return new WaitForSeconds (timeendanim);
		
		Destroy (remainMoveBoard);
		
		isFinishShowMeoWBoard = true;
	}
	
	// check board has any special candy or not
	public bool IsBoardHaveSpecialCandy() {
		
		CandyBehaviour candy;
		for (int col = 0; col < boardColumn; col++) {
			for (int row = 0; row < boardRow; row++) {
				candy = getCandyScriptWithColRow(col, row);
				
				if (candy != null && !candy.isBlock && candy.mPow >= CandyBehaviour.POWER_LINE) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	// blast all special candy when remain move
	// get remain special
	public bool IsFinishRemainSpecial() {
		return isFinishRemainSpecial;
	}
	
	// get list of candies have special power on board
	public bool checkBoardHaveSpecialCandy() {
		
		CandyBehaviour candy;
		for (int col = 0; col < boardColumn; col++) {
			for (int row = 0; row < boardRow; row++) {
				candy = getCandyScriptWithColRow(col, row);
				
				if (candy != null && !candy.isBlock && candy.mPow >= CandyBehaviour.POWER_LINE) {
					
					// add special effect to candy
					candy.waitExplode();
					candy.setComboParam();
					remainSpecialList.Add(candy);
				}
			}
		}
		
		if (remainSpecialList.Count > 0) {
			return true;
		}
		
		return false;
		
	} 
	
	// blast remain move in wave
	public void explodeRemainSpecial() {
		
		isFinishRemainSpecial = false;
		
		StartCoroutine (explodeRemainSpecialCandyProcess(remainSpecialList));
	} 
	
	// turn off special state and explode
	private System.Collections.IEnumerator explodeRemainSpecialCandyProcess(List<CandyBehaviour> candylist) {
		
		// i advances only when the current candy is gone or already exploded. After exploding one,
		// the same index is checked again next pass, once its state has changed.
		for (int i = 0; i < candylist.Count;) {
			
			CandyBehaviour candy = candylist[i];
			
			// skip candies that are gone or have already exploded
			if (candy == null || !candy.gameObject.activeSelf || candy.IsCandyComboParamChange()) {
				i++;
				yield return null;
				continue;
			}
			
			explodeCandy(candy, candy.mID, candy.mCol, candy.mRow, 0);
			
			yield return new WaitForSeconds(0.5f);
		}
		
		isFinishRemainSpecial = true;
		remainSpecialList.Clear();
	}
	
	// blast remain move

	public bool IsFinishRemainTurn() {
		return isFinishRemainTurn;
	}
	
	public void proceedRemainTurn(int numofturn, int maxperwave) {
		
		isFinishRemainTurn = false;
		
		remainTurnCandyList.Clear ();
		
		// Only up to maxperwave candies get an effect in this wave, even when more turns remain.
		int number = Mathf.Min(numofturn, maxperwave);
		
		CandyBehaviour candy;
		for (int col = 0; col < boardColumn; col++) {
			for (int row = 0; row < boardRow; row++) {
				candy = getCandyScriptWithColRow(col, row);
				
				if (candy != null && !candy.isBlock && candy.IsInNormalState()) {
					remainTurnCandyList.Add(candy);
				}
			}
		}
		
		GameUtils.Shuffle<CandyBehaviour> (remainTurnCandyList);
		
		if (remainTurnCandyList.Count > number) {
			remainTurnCandyList = remainTurnCandyList.GetRange(0, number);
		}
		
		StartCoroutine (castRemainTurnProcess(remainTurnCandyList));
	}
	
	// cast turn on waves
	private System.Collections.IEnumerator castRemainTurnProcess(List<CandyBehaviour> candylist) {

		for (int i = 0; i < candylist.Count; i++) {
			
			CandyBehaviour candy = candylist[i];
			
			candy.waitExplode();

			createRemainMoveEffect(MonoSingleton<GameInstanceBehaviour>.Instance.txtturn.transform.position, candy, candy.mCol, candy.mRow);

			// One move is spent for each candy cast, so the remaining-turn count falls as the wave
			// goes.
			MonoSingleton<GameInstanceBehaviour>.Instance.makeAMove();

			yield return new WaitForSeconds(0.1f);
		}
		
		StartCoroutine (remainTurnEffectProcess());
	}

	// wait for all remain turn casting to the candies
	private System.Collections.IEnumerator remainTurnEffectProcess() {
		while (!IsRemainTurnEffectFinishMove()) {
			yield return null;
		}
		
		StartCoroutine (explodeRemainTurnProcess(remainTurnEffectList));
	}
	
	private bool IsRemainTurnEffectFinishMove() {
		for (int i = 0; i < remainTurnEffectList.Count; i++) {
			if (!remainTurnEffectList[i].isFinishMove) {
				return false;
			}
		}
		
		return true;
	}

	// explode candies if remain turn is gone
	private System.Collections.IEnumerator explodeRemainTurnProcess(List<EffectActive53Behaviour> effectList) {
		
		// Like the special wave, i advances only once the current target has exploded, so each
		// effect fires exactly once.
		for (int i = 0; i < effectList.Count;) {
			if (effectList[i].IsTargetCandyExplode()){
				i++;
				yield return null;
				continue;
			}
			effectList[i].explode();
			
			yield return new WaitForSeconds(0.5f);
		}
		
		for (int i = 0; i < remainTurnEffectList.Count; i++) {
			remainTurnEffectList[i].returnToPool ();
		}
		
		remainTurnEffectList.Clear ();
		
		isFinishRemainTurn = true;
	}
	
	// create remain move effect
	public void createRemainMoveEffect(Vector3 wpos, CandyBehaviour targetcandy, int targetcol, int targetrow) {
		Singleton<SoundController>.Instance.playSound(32);
		
		wpos = new Vector3 (wpos.x, wpos.y, 0f);
		
		EffectActive53Behaviour eff;
		
		// Each of the two effect styles is used at random, about half the time.
		if (GameUtils.randomPercent(50f)) {
			eff = EffectController.Instance.retrieveEffectActive53FromPool ();
		} else {
			eff = EffectController.Instance.retrieveEffectActive54FromPool ();
		}
		
		eff.transform.SetParent (transform);
		eff.transform.position = wpos;
		
		eff.gameObject.SetActive(true);
		
		eff.InitNew (targetcandy, targetcol, targetrow);
		
		remainTurnEffectList.Add (eff);
	}

	// check board has finish show end progress or not
	public bool IsFinishEndProgress() {
		return isFinishEndProgress;
	}
	
	// show end progress if remain turn or reward exist
	public void showEndProgress(int userLevel, int userExp, int expEarn) {
		
		isFinishEndProgress = false;
		
		Singleton<SoundController>.Instance.playBackgroundMusic (37, true);
		
		// get max of all progress
		EndProgressBehaviour endprogress = MonoSingleton<GameInstanceBehaviour>.Instance.EndProgress;

		endprogress.gameObject.SetActive (true);

		// A reward between zero and the maximum counts as a half win, zero as a loss, and the full
		// maximum as a win.
		if (MonoSingleton<GameInstanceBehaviour>.Instance.getReward() > 0 && MonoSingleton<GameInstanceBehaviour>.Instance.getReward() < getMaxReward()) {
			PlayerData.Current.TotalHalfWins += 1;
		} else if (MonoSingleton<GameInstanceBehaviour>.Instance.getReward() == 0) {
			PlayerData.Current.TotalLoss += 1;
		} else if (MonoSingleton<GameInstanceBehaviour>.Instance.getReward() == getMaxReward()) {
			PlayerData.Current.TotalWins += 1;
		}

		// The experience earned is divided by 5 before being passed to the progress bar.
		endprogress.Init (userLevel, userExp, expEarn / 5, () => {
			isFinishEndProgress = true;
		});
	}
	
	// show reward
	public virtual void setUpReward() {
		if (GameModel.Instance.currentMode == GameConsts.DEFAULT_MODE_FEED_TYPE_ID) {
			MonoSingleton<GameInstanceBehaviour>.Instance.fishTransform.gameObject.SetActive(true);
			MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.gameObject.SetActive(false);
			MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.gameObject.SetActive(false);
			MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.gameObject.SetActive(false);
		} else {
			MonoSingleton<GameInstanceBehaviour>.Instance.fishTransform.gameObject.SetActive(false);
			MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.gameObject.SetActive(true);
			MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.gameObject.SetActive(true);
			MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.gameObject.SetActive(true);
		}
	}
	
	public virtual void updateRewardText() {
		
		// The count shown is the number of fish left to collect.
		MonoSingleton<GameInstanceBehaviour>.Instance.fishTransform.GetChild (0).GetComponent <Text> ().text = (getMaxReward () - collectedFishNumber) + "";
	}
	
	public virtual int getMaxReward() {
		return gameModel.NUM_OF_FISH_SPAWN + NumOfFishOnBoard;
	}
	
	public int getRemainReward() {
		return gameModel.NUM_OF_FISH_SPAWN + NumOfFishOnBoard - collectedFishNumber;
	}

	public virtual List<int> getRemainListReward() {
		return null;
	}

	public virtual bool isHaveReward() {
		return (collectedFishNumber > 0);
	}

	public virtual bool isGetAllReward() {
		return (collectedFishNumber) == getMaxReward();
	}

	// check board show reward or not
	public bool IsFinishShowReward() {
		return isFinishShowReward;
	}

	// show reward reach at top or not
	public virtual void showReward() {

		isFinishShowReward = false;
		
		Singleton<SoundController>.Instance.playBackgroundMusic (37, true);
		
		GameObject obj = Instantiate (Resources.Load ("prefabs/puzzle/FishModeEnd")) as GameObject;
		
		obj.transform.localScale *= GameModel.Instance.GlobalScale;
		
		SpineAnimationBehaviour spineAnimOb = obj.GetComponent<SpineAnimationBehaviour> ();
		spineAnimOb.Init ();
		
		// The text is found by child index along a fixed path, so it breaks if the FishModeEnd
		// prefab's hierarchy changes.
		TextMesh payFishText = obj.transform.GetChild (0).GetChild (0).GetChild (0).GetChild (2).GetChild (0).GetChild (6).GetComponent<TextMesh> ();
		
		int num;
		
		// The share of fish collected picks one of seven end animations. For example, 6 of 20 fish
		// gives 0.3, which falls in the 0.25 to 0.5 band, so animation 4.
		float rate = (float)collectedFishNumber / (float)getMaxReward();
		
		if (rate < 0.08f) {
			num = 0;
		} else if (rate < 0.15f) {
			num = 1;
		} else if (rate < 0.2f) {
			num = 2;
		} else if (rate < 0.25f) {
			num = 3;
		} else if (rate < 0.5f) {
			num = 4;
		} else if (rate < 0.99f) {
			num = 5;
		} else {
			num = 6;
		}
		
		EventDispatcher.Instance.PostEvent (EventID.OnFising, collectedFishNumber);
		PlayerData.Current.fish += collectedFishNumber;
		spineAnimOb.resetAnimation (true);
		spineAnimOb.setAnim (num + "_FishModeEnd_Appear");
		
		StartCoroutine(FishRewardAppearProcess(spineAnimOb, num, payFishText));
	}
	
	private System.Collections.IEnumerator FishRewardAppearProcess(SpineAnimationBehaviour FishRewardAnim, int animNumber, TextMesh text) {
		yield return new WaitForSeconds(2f);
		
		if (animNumber > 0) {
			Singleton<SoundController>.Instance.playSound(24);
		}
		
		int fishcount = 0;
		StartCoroutine(textNumberProcess(FishRewardAnim, text, animNumber, fishcount));
	}
	
	private System.Collections.IEnumerator textNumberProcess(SpineAnimationBehaviour FishRewardAnim, TextMesh text, int animNumber, int fishcount) {
		
		int maxReward = getMaxReward();
		
		// The counter ticks up one fish every 0.05 seconds. The appear animation switches to its
		// loop once it ends.
		while(fishcount < collectedFishNumber) {
			if (FishRewardAnim != null && FishRewardAnim.IsEndOfAnimation()) {
				FishRewardAnim.resetAnimation(true);
				FishRewardAnim.setAnim(animNumber + "_FishModeEnd_Loop", true);
				FishRewardAnim = null;
			}
			
			fishcount += 1;
			
			text.text = fishcount + "/" + maxReward;

			yield return new WaitForSeconds(0.05f);
		}
		
		text.text = collectedFishNumber + "/" + maxReward;
		
		StartCoroutine (receiveInputProcess (FishRewardAnim, animNumber));
	}
	
	private System.Collections.IEnumerator receiveInputProcess(SpineAnimationBehaviour FishRewardAnim, int animNumber) {
		// The screen stays up until the mouse button or a touch is held down.
		while (!Input.GetMouseButton(0)) {
			if (FishRewardAnim != null && FishRewardAnim.IsEndOfAnimation()) {
				FishRewardAnim.resetAnimation(true);
				FishRewardAnim.setAnim(animNumber + "_FishModeEnd_Loop", true);
				FishRewardAnim = null;
			}

			yield return null;
		}

		isFinishShowReward = true;
	}

	public void ClearBoard() {
		for (int i = 0; i < boardColumn; i++) {
			for (int j = 0; j < boardRow; j++) {
				// Each cell is destroyed, including pooled candies. Destroy ignores null cells.
				Destroy (listCandies[i][j]);
			}
		}
	}
}
