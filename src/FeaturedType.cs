/// <summary>
/// What a featured shop entry is; 0 (unset) is a plain item that no featured shelf shows.
/// </summary>
public enum FeaturedType
{
	Box = 1,
	Toy = 2
}
