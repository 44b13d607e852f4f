/// <summary>
/// Currency of a shop item: "gold" in the shop data is 0, anything else 1.
/// </summary>
public enum EnumCurrency
{
	Gold = 0,
	Diamond = 1
}
