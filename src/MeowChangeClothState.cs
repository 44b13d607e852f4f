/// <summary>
/// Just dressed: the cat shows off its new cloth for a moment, then stands again.
/// </summary>
public class MeowChangeClothState : State<MeowBehaviour>
{
	public const float SHOW_TIME = 2f;

	private float timeLeft;

	public override void Begin()
	{
		owner.meowState = MeowState.Dance;
		owner.SetAnim("Happy");
		owner.ShowEffect(EffectPool.effectsIndex.smokeTop, 1f);
		timeLeft = SHOW_TIME;
	}

	public override void Update(float deltaTime)
	{
		timeLeft -= deltaTime;
		if (timeLeft <= 0)
		{
			machine.ChangeState<MeowStandState>();
		}
	}
}
