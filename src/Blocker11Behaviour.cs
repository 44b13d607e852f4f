using UnityEngine;

/// <summary>
/// A one-cell blocker with a ladybug sitting on it. It takes a hit from every match beside it; the
/// ladybug grows with each hit, and when the level runs out the ladybug flies away and the cell is
/// freed.
/// </summary>
public class Blocker11Behaviour : BoardObject, IHitable, ICheckHit
{
	// The ladybug flies off on the hit that takes it past level 4, so a blocker of level hits
	// starts it at 5 - level.
	private const int LADYBUG_FLY_LEVEL = 5;

	private int mLevel;

	private LadyBugBehaviour ladyBug;

	private BoardBehaviours boardInstance;

	/// <summary>
	/// level is the number of hits the blocker takes before it is gone.
	/// </summary>
	public void Init(int id, int col, int row, int level)
	{
		isInited = true;
		isBlock = true;
		boardInstance = BoardBehaviours.Instance;
		mID = id;
		mCol = col;
		mRow = row;
		mLevel = level;
		ladyBug = GetComponentInChildren<LadyBugBehaviour>();
		ladyBug.Init(LADYBUG_FLY_LEVEL - level);
	}

	/// <summary>
	/// The last hit sends the ladybug away (it moves itself under the board) and frees the cell;
	/// later hits find nothing to do.
	/// </summary>
	public void hit()
	{
		if (mLevel <= 0)
		{
			return;
		}
		mLevel--;
		ladyBug.hit();
		if (mLevel <= 0)
		{
			boardInstance.setObjectInList(null, mCol, mRow);
			boardInstance.removeBoardObjectFromCross(this);
			Destroy(gameObject);
		}
	}
}
