/// <summary>
/// A board piece that reacts to being hit by a match, a special candy or a power-up.
/// </summary>
public interface IHitable
{
	void hit();
}
