/// <summary>
/// Match-three board modes, numbered as GameModel.currentMode and the DEFAULT_MODE_..._TYPE_ID
/// constants: feed 0, gift 1, locket 2, baking 3. Callers compare them as ints.
/// </summary>
public enum MODE
{
	FEED = GameConsts.DEFAULT_MODE_FEED_TYPE_ID,
	UNBOX = GameConsts.DEFAULT_MODE_GIFT_TYPE_ID,
	SPREADING = GameConsts.DEFAULT_MODE_LOCKET_TYPE_ID,
	BAKING = GameConsts.DEFAULT_MODE_BAKING_TYPE_ID
}
