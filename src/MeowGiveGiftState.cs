using System.Collections.Generic;

/// <summary>
/// The cat hands the player a gift box: after its happy moment the reward joins the player's
/// acquired rewards and the unbox dialog opens on them (a dialog already open takes it from the
/// same list).
/// </summary>
public class MeowGiveGiftState : State<MeowBehaviour>
{
	public const float GIVE_TIME = 2f;

	private RewardType reward;
	private bool hasGift;
	private float timeLeft;

	public override void Begin()
	{
		owner.meowState = MeowState.GiveGift;
		owner.SetAnim("Happy");
		hasGift = false;
		timeLeft = GIVE_TIME;
	}

	public void GiveGift(RewardType reward)
	{
		this.reward = reward;
		hasGift = true;
		owner.ShowEffect(EffectPool.effectsIndex.heartBalloon, GIVE_TIME);
	}

	public override void Update(float deltaTime)
	{
		timeLeft -= deltaTime;
		if (timeLeft > 0)
		{
			return;
		}

		if (hasGift)
		{
			hasGift = false;
			if (PlayerData.Current.rewardAcquired == null)
			{
				PlayerData.Current.rewardAcquired = new List<int>();
			}
			PlayerData.Current.rewardAcquired.Add((int)reward);
			PlayerData.Save();

			if (UnboxReward.Instance == null)
			{
				MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
				MonoSingleton<SimulationInstanceBehaviour>.Instance.IsShowingUnbox = true;
				UnboxReward dialog = AppManager.ShowDialog<UnboxReward>(GameConsts.DEFAULT_PREFAB_DIALOG_UNBOX_REWARD);
				if (dialog != null)
				{
					dialog.Init(PlayerData.Current.rewardAcquired);
				}
			}
		}
		machine.ChangeState<MeowStandState>();
	}
}
