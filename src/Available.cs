/// <summary>
/// Where a shop item may be shown, read from the shop data as an int; any value but
/// MathThreeOnly shows it everywhere.
/// </summary>
public enum Available
{
	MathThreeOnly = 1
}
