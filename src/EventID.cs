/// <summary>
/// Game events posted through EventDispatcher; the missions listen to them.
/// </summary>
public enum EventID
{
	OnLevelUp,
	OnDressYourCat,
	OnEarnCoins,
	OnFeedCats,
	OnFising,
	OnTapCat,
	OnTookPhoto,
	OnToy,
	OnUnbox,
	OnUnlockGadern,
	OnCollect,
	OnLikeSocial,
	OnCollectPiece,
	OnCreatePiece,
	OnEarnStars,
	OnDiamondReward,
	OnFishReward,
	OnCoinReward,
	OnStarReward,
	OnClaimFinish,
	OnClaimFinishSpecial,
	OnResetNewMission
}
