using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The board of the gift mode: gift boxes sit on top of the columns listed in GIFT_COL and fall as
/// the candies under them are cleared. A gift that reaches the bottom flies to the gift counter;
/// the level is won when every gift is collected. Gift types 1, 2 and 3 are the common, rare and
/// legendary boxes (reward ids 7, 8 and 9).
/// </summary>
public class BoardGiftBehaviour : BoardBehaviours {

	// gifts still on the board
	[HideInInspector]
	public List<Gift11Behaviour> giftList = new List<Gift11Behaviour> ();

	// gifts flying to the counter
	[HideInInspector]
	public List<GameObject> giftCatchOutList = new List<GameObject> ();

	// reward ids of the gifts collected so far
	private List<int> collectedGifts = new List<int> ();

	// number of gifts the level starts with
	private int numOfGift;

	private static readonly string[] GIFT_SKINS = new string[] {"common", "rare", "legendary"};

	//=========LOAD============//

	// gifts are placed first; the candies then fill the other cells
	protected override void loadCandies(ref GameObject[][] candies, int[][] tiles, int[][] iceCubes) {
		giftList.Clear ();
		giftCatchOutList.Clear ();
		collectedGifts.Clear ();

		List<int> giftCols = gameModel.GIFT_COL;
		List<int> giftTypes = gameModel.GIFT_LIST;

		// The map editor sets the two lists separately; a list of types shorter than the list
		// of columns repeats its last type.
		for (int i = 0; i < giftCols.Count; i++) {
			generateGift(ref candies, giftTypes[Mathf.Min(i, giftTypes.Count - 1)], giftCols[i]);
		}

		numOfGift = giftList.Count;

		base.loadCandies (ref candies, tiles, iceCubes);
	}

	// a gift on the top playable cell of the column; a column with no playable cell gets none
	private void generateGift(ref GameObject[][] candies, int type, int col) {
		int row = 0;
		while (row < boardRow && !IsBoardTileNormalAtColRow(col, row)) {
			row++;
		}

		if (row >= boardRow || candies[col][row] != null) {
			return;
		}

		GameObject obj = Instantiate (Resources.Load ("prefabs/puzzle/gift11")) as GameObject;
		obj.transform.SetParent (transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = getBoardPositionWithColRow (col, row);

		Gift11Behaviour gift = obj.GetComponent<Gift11Behaviour> ();
		gift.InitGen (GameConsts.DEFAULT_CANDY_GIFT_1_ID + type - 1, col, row, GIFT_SKINS[type - 1], getBoardPositionWithColRow (col, row));

		candies[col][row] = obj;
		giftList.Add (gift);
	}

	public void removeGiftFromList(Gift11Behaviour gift) {
		giftList.Remove (gift);
	}

	//=========REWARD============//

	public override void collectReward(int id) {
		collectedGifts.Add (id);
		GameInstanceBehaviour.Instance.addReward (1);
	}

	// only the first counter is used: every gift flies there
	public override void setUpReward() {
		GameInstanceBehaviour.Instance.fishTransform.gameObject.SetActive (false);
		GameInstanceBehaviour.Instance.gift1Transform.gameObject.SetActive (true);
		GameInstanceBehaviour.Instance.gift2Transform.gameObject.SetActive (false);
		GameInstanceBehaviour.Instance.gift3Transform.gameObject.SetActive (false);
	}

	// the count of gifts still to collect
	public override void updateRewardText() {
		GameInstanceBehaviour.Instance.gift1Transform.GetChild (0).GetComponent<Text> ().text = (numOfGift - collectedGifts.Count) + "";
	}

	public override int getMaxReward() {
		return numOfGift;
	}

	// the types (1 to 3) of the gifts still on the board
	public override List<int> getRemainListReward() {
		List<int> types = new List<int> ();
		for (int i = 0; i < giftList.Count; i++) {
			types.Add (giftList[i].mID - GameConsts.DEFAULT_CANDY_GIFT_1_ID + 1);
		}
		return types;
	}

	public override bool isHaveReward() {
		return collectedGifts.Count > 0;
	}

	public override bool isGetAllReward() {
		return collectedGifts.Count == numOfGift;
	}

	public override bool isEndGame() {
		return collectedGifts.Count >= numOfGift;
	}

	//=========DIALOGS============//

	public override void showGoalBoard() {
		isFinishShowGoal = false;

		GameObject board = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/DialogGoalBoardGift"));
		board.transform.localScale *= gameModel.GlobalScale;
		board.transform.position = Vector3.zero;

		Text titletext = AppManager.SafeGetChildComponent <Text> (board.transform, 0, 1, 0);
		titletext.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		titletext.text = Singleton<GameText>.Instance.TEXT_GOAL_TITLE;

		StartCoroutine (showGoalBoardProcess (board, 3f));
	}

	// the dialog lists the gifts that would be lost
	public override void showMoreTurnBoard() {
		isFinishShowMoreTurn = false;
		isPurchaseMoreTurnSuccess = false;

		GameInstanceBehaviour.Instance.resourceHUD.SetActive (true);
		IsBoardTouchable = false;

		DialogMoreTurnBehaviour diag = AppManager.ShowDialog<DialogMoreTurnBehaviour> (GameConsts.DEFAULT_PREFAB_DIALOG_MORE_TURN);
		diag.loadMoreTurnGiftReward (getRemainListReward ());
	}

	// the gifts won go to the garden, where they are unboxed
	public override void showReward() {
		isFinishShowReward = false;

		Singleton<SoundController>.Instance.playBackgroundMusic (37, true);

		if (PlayerData.Current.rewardAcquired == null) {
			PlayerData.Current.rewardAcquired = new List<int> ();
		}
		PlayerData.Current.rewardAcquired.AddRange (collectedGifts);

		StartCoroutine (WaitAndExecute (2f, () => {
			isFinishShowReward = true;
		}));
	}
}
