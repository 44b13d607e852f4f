using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The board of the baking mode: the level asks for up to three kinds of pieces (BakingModel's
/// CollectPieces: candy colours, cream 13, cupcakes 14, jam jars 15, chocolate cats 16, cookies 17).
/// A piece of a kind still wanted flies to its counter when it is cleared; the level is won, and its
/// reward box earned, when every counter reaches zero. Jam jars come in waves: the next wave drops
/// in from the top once no jar is left on the board. Chocolate cats lie under jelly: a match on a
/// jelly cell clears its jelly, and a cat whose cells are all clear is collected.
/// </summary>
public class BoardBakingBehaviour : BoardBehaviours {

	private const string JAMJAR_SKIN = "jamjar";

	private const string JELLY_SPRITE = "sprites/baking/jelly";

	// sprites of bakingSpriteList, in this order: candy colours 0 to 5, then these collect ids
	private static readonly int[] SPECIAL_COLLECT_IDS = new int[] {
		GameConsts.DEFAULT_CANDY_FISH_ID,
		GameConsts.DEFAULT_CANDY_CUPCAKE_ID,
		GameConsts.DEFAULT_CANDY_JAMJAR_ID,
		GameConsts.DEFAULT_CHOCOLATE_CAT_ID,
		GameConsts.DEFAULT_COOKIE_ID
	};

	private BakingModel bakingModel;

	// collected count of each of bakingModel.CollectPieces
	private int[] collectedPieces;

	// jam jars on the board or falling into it
	private int numOfJamjar;

	// index of the next jam jar wave
	private int jamjarWaveIndex;

	// columns where a jar of the current wave still has to drop in
	private List<int> jamjarToDrop = new List<int> ();

	// the jelly on each cell [col][row], null where there is none
	private GameObject[][] jellies;

	// the chocolate cats of ChocolateCat.CatPositions, null once collected
	private GameObject[] chocolateCats;

	/// <summary>
	/// Cream is the fish candy of this mode, so its spawn count and rate drive the fish spawn.
	/// </summary>
	public override void setUp() {
		base.setUp ();

		bakingModel = gameModel.bakingModel;
		collectedPieces = new int[bakingModel.CollectPieces.Count];

		if (bakingModel.Cream != null) {
			gameModel.NUM_OF_FISH_SPAWN = bakingModel.Cream.SpawnNum;
			gameModel.FISH_SPAWN_PERCENT = bakingModel.Cream.SpawnRate;
		}
	}

	//=========LOAD============//

	protected override void loadCandies(ref GameObject[][] candies, int[][] tiles, int[][] iceCubes) {
		base.loadCandies (ref candies, tiles, iceCubes);

		jamjarToDrop.Clear ();
		jamjarWaveIndex = 0;
		numOfJamjar = (bakingModel.Jamjar != null) ? bakingModel.Jamjar.InBoardJamCount : 0;
		checkNextJamjarWave ();
	}

	// a new wave starts only when no jar is left on the board and none is waiting to drop
	private void checkNextJamjarWave() {
		if (bakingModel.Jamjar == null || numOfJamjar > 0 || jamjarToDrop.Count > 0) {
			return;
		}

		if (jamjarWaveIndex < bakingModel.Jamjar.Waves.Count) {
			jamjarToDrop.AddRange (bakingModel.Jamjar.Waves[jamjarWaveIndex]);
			jamjarWaveIndex++;
		}
	}

	// the top cell of a column where a jar waits gets the jar instead of a candy
	public override void generateCandyNewGen(int col, int row, float sy) {
		if (!jamjarToDrop.Contains (col)) {
			base.generateCandyNewGen (col, row, sy);
			return;
		}

		jamjarToDrop.Remove (col);
		numOfJamjar++;

		GameObject obj = Instantiate (Resources.Load ("prefabs/puzzle/jamjar")) as GameObject;
		obj.transform.SetParent (transform);
		obj.transform.localScale = Vector3.one;
		setObjectPosition (obj.transform, col, row, sy);

		JamjarBehaviour jamjar = obj.GetComponent<JamjarBehaviour> ();
		jamjar.InitGen (GameConsts.DEFAULT_CANDY_JAMJAR_ID, col, row, JAMJAR_SKIN, getBoardPositionWithColRow (col, row));

		listCandies[col][row] = obj;
	}

	//=========JELLY AND CHOCOLATE CATS============//

	// jelly and cats are laid once, when the board is first built
	public override void loadBoard(bool withoutReLoadTiles = false) {
		base.loadBoard (withoutReLoadTiles);

		if (!withoutReLoadTiles && bakingModel.ChocolateCat != null) {
			loadJellies ();
			loadChocolateCats ();
		}
	}

	// a jelly on each cell whose JellyTiles value (rows from the top, each of columns) is not 0
	private void loadJellies() {
		int[][] tiles = bakingModel.ChocolateCat.JellyTiles;
		jellies = new GameObject[boardColumn][];
		for (int col = 0; col < boardColumn; col++) {
			jellies[col] = new GameObject[boardRow];
			for (int row = 0; row < boardRow; row++) {
				if (tiles[row][col] != 0) {
					jellies[col][row] = createBoardSprite ("jelly", Resources.Load<Sprite> (JELLY_SPRITE), getBoardPositionWithColRow (col, row), 0f, 2);
				}
			}
		}
	}

	// each cat centred on its cells, turned by its direction, under the jelly
	private void loadChocolateCats() {
		ChocolateCatCollect cats = bakingModel.ChocolateCat;
		chocolateCats = new GameObject[cats.CatPositions.Length];
		for (int i = 0; i < chocolateCats.Length; i++) {
			int[] cells = getCatCells (i);
			Vector3 position = (getBoardPositionWithColRow (cells[0], cells[1]) + getBoardPositionWithColRow (cells[2] - 1, cells[3] - 1)) / 2;
			float angle = 0f;
			switch (cats.CatDirection[i]) {
			case ChocolateCatCollect.Direction.DOWN:
				angle = 180f;
				break;
			case ChocolateCatCollect.Direction.LEFT:
				angle = 90f;
				break;
			case ChocolateCatCollect.Direction.RIGHT:
				angle = -90f;
				break;
			}
			chocolateCats[i] = createBoardSprite ("chocolatecat", GetCollectSprite (GameConsts.DEFAULT_CHOCOLATE_CAT_ID), position, angle, 1);
		}
	}

	// the cells of a cat as { first col, first row, end col, end row }: from its cell to the right
	// and down, type 1, 2 or 3 (the editor's options) is type columns by 2 * type rows, turned a
	// quarter when it faces left or right, as MapsEditor.JellyEdit draws it
	private int[] getCatCells(int index) {
		ChocolateCatCollect cats = bakingModel.ChocolateCat;
		int col = (int) cats.CatPositions[index].x;
		int row = (int) cats.CatPositions[index].y;
		int width = cats.CatTypes[index];
		int height = 2 * cats.CatTypes[index];
		if (cats.CatDirection[index] == ChocolateCatCollect.Direction.LEFT || cats.CatDirection[index] == ChocolateCatCollect.Direction.RIGHT) {
			int turned = width;
			width = height;
			height = turned;
		}
		return new int[] { col, row, col + width, row + height };
	}

	private GameObject createBoardSprite(string name, Sprite sprite, Vector3 position, float angle, int order) {
		GameObject obj = new GameObject (name);
		obj.transform.SetParent (transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = position;
		obj.transform.localEulerAngles = Vector3.forward * angle;
		SpriteRenderer renderer = obj.AddComponent<SpriteRenderer> ();
		renderer.sprite = sprite;
		renderer.sortingOrder = order;
		return obj;
	}

	// a match on a cell clears its jelly
	public override void hitObject(IHitable hitable, int col, int row) {
		clearJelly (col, row);
		base.hitObject (hitable, col, row);
	}

	// a match of four or more clears the jelly under each of its candies
	protected override void deployUnifyList(ArrayList list, CandyBehaviour candy, int index, int score, int specialtype) {
		for (int i = 1; i < list.Count; i++) {
			CandyBehaviour matched = (CandyBehaviour) list[i];
			if (matched != null) {
				clearJelly (matched.mCol, matched.mRow);
			}
		}
		base.deployUnifyList (list, candy, index, score, specialtype);
	}

	// a cat is collected once no jelly is left on its cells
	private void clearJelly(int col, int row) {
		if (jellies == null || jellies[col][row] == null) {
			return;
		}
		Destroy (jellies[col][row]);
		jellies[col][row] = null;

		for (int i = 0; i < chocolateCats.Length; i++) {
			if (chocolateCats[i] != null && isCatClear (i)) {
				collectReward (GameConsts.DEFAULT_CHOCOLATE_CAT_ID);
				updateRewardText ();
				Destroy (chocolateCats[i]);
				chocolateCats[i] = null;
			}
		}
	}

	private bool isCatClear(int index) {
		int[] cells = getCatCells (index);
		for (int col = cells[0]; col < cells[2]; col++) {
			for (int row = cells[1]; row < cells[3]; row++) {
				if (jellies[col][row] != null) {
					return false;
				}
			}
		}
		return true;
	}

	//=========COLLECT============//

	// index in CollectPieces of a kind that is still wanted, or -1
	private int getWantedPieceIndex(int id) {
		for (int i = 0; i < bakingModel.CollectPieces.Count; i++) {
			if (bakingModel.CollectPieces[i].CollectID == id && collectedPieces[i] < bakingModel.CollectPieces[i].CollectNum) {
				return i;
			}
		}
		return -1;
	}

	private Transform[] getRewardTransforms() {
		return new Transform[] {
			GameInstanceBehaviour.Instance.gift1Transform,
			GameInstanceBehaviour.Instance.gift2Transform,
			GameInstanceBehaviour.Instance.gift3Transform
		};
	}

	// the counter of the kind while it is still wanted; null sends the piece off the board
	public override Transform GetDestinatonCollectTransform(int id) {
		int index = getWantedPieceIndex (id);
		if (index < 0) {
			return null;
		}
		return getRewardTransforms ()[index];
	}

	public override void collectReward(int id) {
		if (id == GameConsts.DEFAULT_CANDY_JAMJAR_ID) {
			numOfJamjar--;
			checkNextJamjarWave ();
		}

		int index = getWantedPieceIndex (id);
		if (index >= 0) {
			collectedPieces[index]++;
			GameInstanceBehaviour.Instance.addReward (1);
		}
	}

	public Sprite GetCollectSprite(int id) {
		List<Sprite> sprites = GameInstanceBehaviour.Instance.bakingSpriteList;
		int special = System.Array.IndexOf (SPECIAL_COLLECT_IDS, id);
		return sprites[special >= 0 ? GameConsts.DEFAULT_CANDY_6_ID + 1 + special : id];
	}

	// the kinds still wanted and how many of each are left
	public List<CollectPiece> getCakeLeft() {
		List<CollectPiece> left = new List<CollectPiece> ();
		for (int i = 0; i < bakingModel.CollectPieces.Count; i++) {
			int remain = bakingModel.CollectPieces[i].CollectNum - collectedPieces[i];
			if (remain > 0) {
				left.Add (new CollectPiece (bakingModel.CollectPieces[i].CollectID, remain));
			}
		}
		return left;
	}

	//=========REWARD============//

	// one counter per kind, showing its piece
	public override void setUpReward() {
		GameInstanceBehaviour.Instance.fishTransform.gameObject.SetActive (false);

		Transform[] rewards = getRewardTransforms ();
		for (int i = 0; i < rewards.Length; i++) {
			bool used = i < bakingModel.CollectPieces.Count;
			rewards[i].gameObject.SetActive (used);
			if (used) {
				rewards[i].GetComponent<Image> ().sprite = GetCollectSprite (bakingModel.CollectPieces[i].CollectID);
			}
		}
	}

	public override void updateRewardText() {
		Transform[] rewards = getRewardTransforms ();
		for (int i = 0; i < bakingModel.CollectPieces.Count; i++) {
			rewards[i].GetChild (0).GetComponent<Text> ().text = (bakingModel.CollectPieces[i].CollectNum - collectedPieces[i]) + "";
		}
	}

	public override int getMaxReward() {
		int max = 0;
		for (int i = 0; i < bakingModel.CollectPieces.Count; i++) {
			max += bakingModel.CollectPieces[i].CollectNum;
		}
		return max;
	}

	public override List<int> getRemainListReward() {
		List<int> ids = new List<int> ();
		List<CollectPiece> left = getCakeLeft ();
		for (int i = 0; i < left.Count; i++) {
			ids.Add (left[i].CollectID);
		}
		return ids;
	}

	// the reward box is earned only by collecting everything
	public override bool isHaveReward() {
		return isGetAllReward ();
	}

	public override bool isGetAllReward() {
		return getCakeLeft ().Count == 0;
	}

	public override bool isEndGame() {
		return isGetAllReward ();
	}

	// the reward box named by the level: common, rare or legendary
	private int getRewardBoxId() {
		switch (bakingModel.Reward.ToLower ()) {
		case "rare":
			return (int) RewardType.RARE;
		case "legendary":
			return (int) RewardType.LEGENDARY;
		default:
			return (int) RewardType.COMMON;
		}
	}

	//=========DIALOGS============//

	// the goal board shows each kind with its count
	public override void showGoalBoard() {
		isFinishShowGoal = false;

		GameObject board = (GameObject) Instantiate (Resources.Load ("prefabs/puzzle/DialogGoalBoardBaking"));
		board.transform.localScale *= gameModel.GlobalScale;
		board.transform.position = Vector3.zero;

		Text titletext = AppManager.SafeGetChildComponent <Text> (board.transform, 0, 1, 0);
		titletext.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		titletext.text = Singleton<GameText>.Instance.TEXT_GOAL_TITLE;

		Transform holder = board.transform.GetChild (0).GetChild (2);
		for (int i = 0; i < holder.childCount; i++) {
			bool used = i < bakingModel.CollectPieces.Count;
			holder.GetChild (i).gameObject.SetActive (used);
			if (used) {
				holder.GetChild (i).GetComponent<SpriteRenderer> ().sprite = GetCollectSprite (bakingModel.CollectPieces[i].CollectID);
				holder.GetChild (i).GetChild (0).GetComponent<TextMesh> ().text = bakingModel.CollectPieces[i].CollectNum.ToString ();
			}
		}

		StartCoroutine (showGoalBoardProcess (board, 3f));
	}

	// the dialog lists the pieces still wanted
	public override void showMoreTurnBoard() {
		isFinishShowMoreTurn = false;
		isPurchaseMoreTurnSuccess = false;

		GameInstanceBehaviour.Instance.resourceHUD.SetActive (true);
		IsBoardTouchable = false;

		DialogMoreTurnBehaviour diag = AppManager.ShowDialog<DialogMoreTurnBehaviour> (GameConsts.DEFAULT_PREFAB_DIALOG_MORE_TURN);
		diag.loadMoreTurnCollectReward (getCakeLeft (), this);
	}

	// the level's reward box goes to the garden, where it is unboxed
	public override void showReward() {
		isFinishShowReward = false;

		Singleton<SoundController>.Instance.playBackgroundMusic (37, true);

		if (isGetAllReward ()) {
			if (PlayerData.Current.rewardAcquired == null) {
				PlayerData.Current.rewardAcquired = new List<int> ();
			}
			PlayerData.Current.rewardAcquired.Add (getRewardBoxId ());
		}

		StartCoroutine (WaitAndExecute (2f, () => {
			isFinishShowReward = true;
		}));
	}
}
