using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bus of the bus stop, for slot index of PlayerData.Current.buspro; the bus (body) is there
/// while its slot holds a mode. A tap takes the player to a match-three level of that mode (the
/// least played map of the player's pack) and the bus leaves, its slot empty until the next
/// refresh; a tap while it is away offers to call the buses back.
/// </summary>
public class BusBehaviour : MonoBehaviour
{
	public int index;
	public GameObject body;

	BusProperties Properties
	{
		get
		{
			BusProperties[] buses = PlayerData.Current.buspro;
			return buses != null && index < buses.Length ? buses[index] : null;
		}
	}

	public void Refresh()
	{
		body.SetActive(Properties != null);
	}

	public void enable()
	{
		BusProperties bus = Properties;
		if (bus == null)
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
			AppManager.ShowDialog(GameConsts.DEFAULT_PREFAB_DIALOG_MORE_MISSION);
			return;
		}

		// A new player's first match is the tutorial map, whose gift is unboxed in the garden.
		bool tutorial = !PlayerData.Current.HaveShowFirstTimesSimulationTutorial;
		Dictionary<string, object> map = tutorial ? GameModel.Instance.TutorialMap : GameModel.Instance.userPack[bus.mode][0] as Dictionary<string, object>;
		GameModel.Instance.setUpMode(tutorial ? GameConsts.DEFAULT_MODE_GIFT_TYPE_ID : bus.mode, map);
		GameModel.Instance.InsertMapPlay(map["ID"].ToString());
		PlayerData.Current.buspro[index] = null;
		Refresh();
		PlayerData.Save();
		Singleton<SoundController>.Instance.pauseBackgroundMusic();
		Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene(GameConsts.DEFAULT_SCENE_GAME_NAME, 50);
	}
}
