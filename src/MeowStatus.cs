/// <summary>
/// High is 0, so an unset MeowStatus field reads as High.
/// </summary>
public enum MeowStatus:int
{
	High = 0, //it no means how good the cat is
	Low,
	Sleep,
	BegForFood,
	Dirty
}
