/// <summary>
/// Lists the cat's behaviour states as ints starting at 1, so Dare is 1 and zero has no named
/// state.
/// </summary>
public enum MeowState : int
{
	Dare =1,
	Eating,
	FaceWash,
	Ignore,
	LayUp,
	Sit,
	Sleep,
	Stand,
	Starving,
	Talk,
	Walk,
    Chase,
    RunAway,
    RunToTarget,
    Waiting,
	RunForLife,
	MoveToTarget,
	Wander,
	Exhaust,
	ChiliRun,
    Dog,
    Exotic,
    UnderExotic,
    RunAround,
    Follow,
    ChaseMouse,
	Pause,
	Dance,
	EatCandy,
	GiveGift,
	Dirty,
	Shower
	
	
}
