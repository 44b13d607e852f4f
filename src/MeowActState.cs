/// <summary>
/// The cat stays where it is in one pose (sit, sleep, talk, dance, pause...) for a time, then does
/// what it was told to do next, or stands.
/// </summary>
public class MeowActState : State<MeowBehaviour>
{
	private float timeLeft;
	private System.Action then;

	public override void Begin()
	{
		then = null;
	}

	/// <summary>
	/// An infinite duration keeps the pose until another state is asked for.
	/// </summary>
	public void Act(MeowState state, string anim, float duration, System.Action then = null)
	{
		owner.meowState = state;
		owner.SetAnim(anim);
		timeLeft = duration;
		this.then = then;
	}

	public override void Update(float deltaTime)
	{
		timeLeft -= deltaTime;
		if (timeLeft > 0)
		{
			return;
		}

		System.Action next = then;
		then = null;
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
