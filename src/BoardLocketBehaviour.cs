using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The board of the locket mode: locked gift boxes of 1x1, 2x2 or 3x3 cells (types 1, 2 and 3 of
/// the LocketList) sit on the board with a number of hits to open them. Each match beside a box
/// takes one; an opened box flies to the counter of its size. The level is won when every box is
/// open. A box of type n gives the reward id 6 + n.
/// </summary>
public class BoardLocketBehaviour : BoardBehaviours {

	// boxes still locked on the board
	[HideInInspector]
	public List<Locket11Behaviour> locketList = new List<Locket11Behaviour> ();

	// boxes flying to their counter
	[HideInInspector]
	public List<GameObject> locketCatchOutList = new List<GameObject> ();

	// reward ids of the boxes opened so far
	private List<int> collectedLockets = new List<int> ();

	private static readonly string[] LOCKET_PREFABS = new string[] {"prefabs/puzzle/locket11", "prefabs/puzzle/locket22", "prefabs/puzzle/locket33"};

	private static readonly string[] LOCKET_SKINS = new string[] {"common", "rare", "legendary"};

	//=========LOAD============//

	// boxes are placed first, each with its parts; the candies then fill the other cells
	protected override void loadCandies(ref GameObject[][] candies, int[][] tiles, int[][] iceCubes) {
		locketList.Clear ();
		locketCatchOutList.Clear ();
		collectedLockets.Clear ();

		List<Dictionary<string, object>> lockets = getLocketData ();
		for (int i = 0; i < lockets.Count; i++) {
			generateLocket(ref candies,
				System.Convert.ToInt32 (lockets[i]["Type"]),
				System.Convert.ToInt32 (lockets[i]["Col"]),
				System.Convert.ToInt32 (lockets[i]["Row"]),
				System.Convert.ToInt32 (lockets[i]["HP"]));
		}

		base.loadCandies (ref candies, tiles, iceCubes);
	}

	private List<Dictionary<string, object>> getLocketData() {
		List<Dictionary<string, object>> lockets = new List<Dictionary<string, object>> ();
		for (int i = 0; i < gameModel.LOCKET_LIST.Count; i++) {
			lockets.Add (gameModel.LOCKET_LIST[i] as Dictionary<string, object>);
		}
		return lockets;
	}

	// (col, row) is the bottom-left cell of the box; the bigger boxes fill the cells to its right
	// and above it with their parts
	private void generateLocket(ref GameObject[][] candies, int type, int col, int row, int hp) {
		GameObject obj = Instantiate (Resources.Load (LOCKET_PREFABS[type - 1])) as GameObject;
		obj.transform.SetParent (transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = getBoardPositionWithColRow (col, row);

		candies[col][row] = obj;

		Locket11Behaviour locket = obj.GetComponent<Locket11Behaviour> ();
		locket.Init (GameConsts.DEFAULT_CANDY_GIFT_1_ID + type - 1, hp, col, row, LOCKET_SKINS[type - 1]);

		locketList.Add (locket);
		currentCross.Add (locket);
	}

	public void removeLocketFromList(Locket11Behaviour locket) {
		locketList.Remove (locket);
		removeBoardObjectFromCross (locket);
	}

	// 1 for a 1x1 box, 2 for 2x2, 3 for 3x3
	private int getLocketSize(BoardObject locket) {
		if (locket is Locket33Behaviour) {
			return 3;
		}
		if (locket is Locket22Behaviour) {
			return 2;
		}
		return 1;
	}

	//=========FILL============//

	// the cells under a box are filled across its whole width
	public override void fillCrossHole() {
		for (int i = 0; i < currentCross.Count; i++) {
			BoardObject obj = currentCross[i];
			int size = getLocketSize (obj);

			if (size == 3) {
				fillCrossHoleObject33 (obj);
			} else if (size == 2) {
				fillCrossHoleObject22 (obj);
			} else {
				fillCrossHoleObject11 (obj);
			}
		}
	}

	public override bool IsBoardHaveCrossCandyToFill() {
		for (int i = 0; i < currentCross.Count; i++) {
			BoardObject obj = currentCross[i];
			int size = getLocketSize (obj);

			if (size == 3 && IsBoardHaveCrossCandyGift33 (obj)) {
				return true;
			} else if (size == 2 && IsBoardHaveCrossCandyGift22 (obj)) {
				return true;
			} else if (size == 1 && IsBoardHaveCrossCandyGift11 (obj)) {
				return true;
			}
		}

		return false;
	}

	//=========REWARD============//

	public override void collectReward(int id) {
		collectedLockets.Add (id);
		GameInstanceBehaviour.Instance.addReward (1);
	}

	// number of boxes of a size in the level, opened or not
	private int getNumOfLocket(int size) {
		int count = 0;
		List<Dictionary<string, object>> lockets = getLocketData ();
		for (int i = 0; i < lockets.Count; i++) {
			if (System.Convert.ToInt32 (lockets[i]["Type"]) == size) {
				count++;
			}
		}
		return count;
	}

	private int getNumOfCollectedLocket(int size) {
		int count = 0;
		for (int i = 0; i < collectedLockets.Count; i++) {
			if (collectedLockets[i] - GameConsts.DEFAULT_CANDY_GIFT_1_ID + 1 == size) {
				count++;
			}
		}
		return count;
	}

	private Transform[] getRewardTransforms() {
		return new Transform[] {
			GameInstanceBehaviour.Instance.gift1Transform,
			GameInstanceBehaviour.Instance.gift2Transform,
			GameInstanceBehaviour.Instance.gift3Transform
		};
	}

	// a counter shows only for a size the level has
	public override void setUpReward() {
		GameInstanceBehaviour.Instance.fishTransform.gameObject.SetActive (false);

		Transform[] rewards = getRewardTransforms ();
		for (int i = 0; i < rewards.Length; i++) {
			rewards[i].gameObject.SetActive (getNumOfLocket (i + 1) > 0);
		}
	}

	// each counter shows the boxes of its size still locked
	public override void updateRewardText() {
		Transform[] rewards = getRewardTransforms ();
		for (int i = 0; i < rewards.Length; i++) {
			rewards[i].GetChild (0).GetComponent<Text> ().text = (getNumOfLocket (i + 1) - getNumOfCollectedLocket (i + 1)) + "";
		}
	}

	public override int getMaxReward() {
		return getLocketData ().Count;
	}

	// the types (1 to 3) of the boxes still locked
	public override List<int> getRemainListReward() {
		List<int> types = new List<int> ();
		for (int i = 0; i < locketList.Count; i++) {
			types.Add (locketList[i].mID - GameConsts.DEFAULT_CANDY_GIFT_1_ID + 1);
		}
		return types;
	}

	public override bool isHaveReward() {
		return collectedLockets.Count > 0;
	}

	public override bool isGetAllReward() {
		return collectedLockets.Count == getMaxReward ();
	}

	public override bool isEndGame() {
		return collectedLockets.Count >= getMaxReward ();
	}

	//=========DIALOGS============//

	public override void showGoalBoard() {
		isFinishShowGoal = false;

		GameObject board = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/DialogGoalBoardLocket"));
		board.transform.localScale *= gameModel.GlobalScale;
		board.transform.position = Vector3.zero;

		Text titletext = AppManager.SafeGetChildComponent <Text> (board.transform, 0, 1, 0);
		titletext.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		titletext.text = Singleton<GameText>.Instance.TEXT_GOAL_TITLE;

		StartCoroutine (showGoalBoardProcess (board, 3f));
	}

	// the dialog lists the boxes that would be lost
	public override void showMoreTurnBoard() {
		isFinishShowMoreTurn = false;
		isPurchaseMoreTurnSuccess = false;

		GameInstanceBehaviour.Instance.resourceHUD.SetActive (true);
		IsBoardTouchable = false;

		DialogMoreTurnBehaviour diag = AppManager.ShowDialog<DialogMoreTurnBehaviour> (GameConsts.DEFAULT_PREFAB_DIALOG_MORE_TURN);
		diag.loadMoreTurnGiftReward (getRemainListReward ());
	}

	// the boxes opened go to the garden, where they are unboxed
	public override void showReward() {
		isFinishShowReward = false;

		Singleton<SoundController>.Instance.playBackgroundMusic (37, true);

		if (PlayerData.Current.rewardAcquired == null) {
			PlayerData.Current.rewardAcquired = new List<int> ();
		}
		PlayerData.Current.rewardAcquired.AddRange (collectedLockets);

		StartCoroutine (WaitAndExecute (2f, () => {
			isFinishShowReward = true;
		}));
	}
}
