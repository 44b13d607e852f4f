/// <summary>
/// The game's achievements; the name is the id reported to the platform.
/// </summary>
public enum Achievement
{
	EXPLORER,
	UNBOXING_MASTER,
	MEOW_COLLECTOR,
	PUZZLE_SOLVER,
	TOP_LEVEL
}
