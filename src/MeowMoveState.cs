using UnityEngine;

/// <summary>
/// The cat walks or runs to a point, or after a moving object, and on arrival does what it was
/// told to do next (standing when told nothing).
/// </summary>
public class MeowMoveState : State<MeowBehaviour>
{
	private Vector3 target;
	private Transform follow;
	private float speed;
	private System.Action arrive;

	public override void Begin()
	{
		follow = null;
		arrive = null;
	}

	public void MoveTo(MeowState state, string anim, Vector3 point, float speed, System.Action arrive)
	{
		owner.meowState = state;
		owner.SetAnim(anim);
		target = point;
		this.speed = speed;
		this.arrive = arrive;
	}

	/// <summary>
	/// Follows the object while it moves; when it is destroyed the cat goes to where it was last.
	/// </summary>
	public void Follow(MeowState state, string anim, Transform follow, float speed, System.Action arrive)
	{
		MoveTo(state, anim, follow.position, speed, arrive);
		this.follow = follow;
	}

	public override void Update(float deltaTime)
	{
		if (follow != null)
		{
			target = follow.position;
		}
		Vector3 position = owner.transform.position;
		target.z = position.z;
		owner.FaceTo(target.x);
		position = Vector3.MoveTowards(position, target, speed * deltaTime);
		owner.transform.position = position;
		if ((position - target).sqrMagnitude > 0.0001f)
		{
			return;
		}

		System.Action next = arrive;
		arrive = null;
		follow = null;
		if (next != null)
		{
			next();
		}
		else
		{
			machine.ChangeState<MeowStandState>();
		}
	}
}
