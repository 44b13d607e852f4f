/// <summary>
/// The cat eats from a fish bowl, one fish a bite, until the bowl is empty or taken away or the
/// cat is full.
/// </summary>
public class MeowEatState : State<MeowBehaviour>
{
	public const float BITE_TIME = 1f;

	private FishBowlBehavior bowl;
	private float biteTime;

	public override void Begin()
	{
		owner.meowState = MeowState.Eating;
		owner.SetAnim("Eat");
		biteTime = BITE_TIME;
		bowl = null;
	}

	public void Eat(FishBowlBehavior bowl)
	{
		this.bowl = bowl;
		owner.ShowEffect(EffectPool.effectsIndex.eat, BITE_TIME);
	}

	public override void Update(float deltaTime)
	{
		biteTime -= deltaTime;
		if (biteTime > 0)
		{
			return;
		}
		biteTime = BITE_TIME;

		if (bowl == null || !bowl.canEat || bowl.prop.NumOfFood <= 0 ||
			owner.meowProperties.stomach >= owner.meowProperties.MaxStomach)
		{
			machine.ChangeState<MeowStandState>();
			return;
		}
		bowl.prop.NumOfFood--;
		owner.EatOneFood();
	}
}
