/// <summary>
/// Scenes the game switches to; each name is also the scene's name, so ToString() is what the
/// loading screen is given.
/// </summary>
public enum AppState
{
	State_Simulation,
	State_Simulation_Sky,
	State_Simulation_WonderLand,
	State_Editor
}
