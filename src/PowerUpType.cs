/// <summary>
/// Index of a power-up in GameModel.powerupName: 0 the break power-up, 1 the clear power-up; any
/// other name there is the destroy power-up.
/// </summary>
public enum PowerUpType
{
	Break,
	Clear
}
