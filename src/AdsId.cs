/// <summary>
/// The rewarded-video spots of the game; each is its own ad placement.
/// </summary>
public enum AdsId
{
	moreCoins,
	moreDiamonds,
	moreFood,
	moreTurns,
	moreCatAngel,
	doubleReward
}
