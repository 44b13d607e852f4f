/// <summary>
/// A board piece that leaves the board once it reaches the bottom.
/// </summary>
public interface ICheckEnd
{
	void checkEndRow();
}
