/// <summary>
/// Marks a board piece that falls into an empty cell below it, so an empty cell under it is still
/// being filled.
/// </summary>
public interface IDownable
{
}
