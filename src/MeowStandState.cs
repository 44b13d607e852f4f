using UnityEngine;

/// <summary>
/// The cat stands still for a few seconds, then picks what to do next: eat when it has room and a
/// bowl of its garden holds food, stay dirty while ungroomed, beg when starving, chase a ball, or
/// wander, sit, wash, sleep or talk.
/// </summary>
public class MeowStandState : State<MeowBehaviour>
{
	private float waitTime;

	public override void Begin()
	{
		owner.meowState = MeowState.Stand;
		owner.SetAnim("Idle");
		waitTime = Random.Range(2f, 5f);
	}

	public override void Update(float deltaTime)
	{
		waitTime -= deltaTime;
		if (waitTime > 0)
		{
			return;
		}

		MeowProperties prop = owner.meowProperties;
		FishBowlBehavior bowl = prop.stomach < prop.MaxStomach ? owner.FindFood() : null;
		if (bowl != null)
		{
			machine.ChangeState<MeowMoveState>().MoveTo(MeowState.RunToTarget, "Walk", bowl.transform.position, MeowBehaviour.WALK_SPEED,
				() => machine.ChangeState<MeowEatState>().Eat(bowl));
			return;
		}
		if (owner.IsDirtyTime)
		{
			machine.ChangeState<MeowActState>().Act(MeowState.Dirty, "Dirty", 5f);
			return;
		}
		if (prop.stomach <= 0)
		{
			owner.ShowEffect(EffectPool.effectsIndex.beg, 2f);
			machine.ChangeState<MeowActState>().Act(MeowState.Starving, "Starving", 4f);
			return;
		}
		// A ball close by is chased half of the time.
		GameObject ball = owner.FindBall();
		if (ball != null && Random.Range(0, 2) == 0)
		{
			owner.ChaseBall(ball.transform, 3);
			return;
		}

		int roll = Random.Range(0, 100);
		if (roll < 40)
		{
			machine.ChangeState<MeowMoveState>().MoveTo(MeowState.Wander, "Walk", owner.RandomPointInGarden(), MeowBehaviour.WALK_SPEED, null);
		}
		else if (roll < 55)
		{
			machine.ChangeState<MeowActState>().Act(MeowState.Sit, "Sit", Random.Range(3f, 6f));
		}
		else if (roll < 70)
		{
			machine.ChangeState<MeowActState>().Act(MeowState.FaceWash, "FaceWash", 3f);
		}
		else if (roll < 85)
		{
			owner.ShowEffect(EffectPool.effectsIndex.sleep, 8f);
			machine.ChangeState<MeowActState>().Act(MeowState.Sleep, "Sleep", 8f);
		}
		else
		{
			owner.Talk();
		}
	}
}
