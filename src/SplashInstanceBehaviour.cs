using UnityEngine;

/// <summary>
/// The splash scene: once it is up, the loading screen takes the player to the garden scene of the
/// world they were last in (GardenTypeId); an unknown id goes to the first world.
/// </summary>
public class SplashInstanceBehaviour : MonoBehaviour
{
	/// <summary>
	/// How full the loading bar is when the garden scene is switched to.
	/// </summary>
	public int switchPercent = 50;

	void Start()
	{
		AppState garden;
		switch (PlayerData.Current.GardenTypeId)
		{
		case 1:
			garden = AppState.State_Simulation_Sky;
			break;
		case 2:
			garden = AppState.State_Simulation_WonderLand;
			break;
		default:
			garden = AppState.State_Simulation;
			break;
		}
		Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene(garden.ToString(), switchPercent);
	}
}
