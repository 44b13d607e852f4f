/// <summary>
/// Marks a board piece that also takes a hit when a match happens beside it.
/// </summary>
public interface ICheckHit
{
}
