using UnityEngine;

/// <summary>
/// A jam jar of the baking mode. It falls like a drop; when it reaches the bottom of the board it
/// flies to its goal counter if the level collects jars, or leaves the board otherwise. While an
/// ice cube covers it, it stays put and hits go to the ice.
/// </summary>
public class JamjarBehaviour : DropBehaviour, IHitable
{
	private const string SKIN = "jamjar";

	private CurvePath curvePath;

	private float timeCount;

	/// <summary>
	/// A jar placed with the map starts at rest (isNormal) or, otherwise, plays its landing first.
	/// </summary>
	public void Init(int id, int col, int row, bool isNormal)
	{
		Init(id, col, row, SKIN);
		switchState(isNormal ? State.NORMAL : State.LANDING);
	}

	/// <summary>
	/// A jar has nothing to break; only its ice takes hits.
	/// </summary>
	public void hit()
	{
		if (iceCube != null)
		{
			iceCube.GetHit();
		}
	}

	public override bool IsInNormalState()
	{
		if (iceCube != null)
		{
			return base.IsInNormalState() && iceCube.IsInIdleState();
		}
		return base.IsInNormalState();
	}

	public override void cross(int col, int row, Vector3 crossposition)
	{
		if (iceCube == null)
		{
			base.cross(col, row, crossposition);
		}
	}

	protected override void updateNormalState()
	{
		if (iceCube == null)
		{
			base.updateNormalState();
		}
	}

	/// <summary>
	/// The cell is freed first so the column refills while the jar flies to its counter.
	/// </summary>
	protected override void free()
	{
		BoardInstance.setObjectInList(null, mCol, mRow);
		Transform destination = BoardInstance.GetDestinatonCollectTransform(mID);
		if (destination == null)
		{
			Destroy(gameObject);
			return;
		}
		BoardInstance.collectReward(mID);
		changeSortingOrder(102);
		curvePath = new CurvePath();
		curvePath.setPoint(transform.position, destination.position);
		timeCount = 0f;
		state = State.CATCHOUT;
	}

	protected override void InitAction()
	{
		base.InitAction();
		actions[(int)State.CATCHOUT] = updateCatchOutState;
	}

	/// <summary>
	/// The flight lasts about a second; the counter is updated when the jar arrives.
	/// </summary>
	private void updateCatchOutState()
	{
		timeCount += Time.smoothDeltaTime;
		transform.position = curvePath.CalculateBezierPoint(timeCount);
		if (timeCount >= 1f)
		{
			Singleton<SoundController>.Instance.playSound(25);
			BoardInstance.updateRewardText();
			Destroy(gameObject);
		}
	}
}
