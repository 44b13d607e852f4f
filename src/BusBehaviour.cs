using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bus of the bus stop, for slot index of PlayerData.Current.buspro; the bus (body) is there
/// while its slot holds a mode. A tap takes the player to a match-three level of that mode (the
/// next map of the player's pack for that mode, in turn) and the bus leaves, its slot empty until the next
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
		Dictionary<string, object> map = tutorial ? GameModel.Instance.TutorialMap : NextMap(bus.mode);
		GameModel.Instance.setUpMode(tutorial ? GameConsts.DEFAULT_MODE_GIFT_TYPE_ID : bus.mode, map);
		GameModel.Instance.InsertMapPlay(map["ID"].ToString());
		PlayerData.Current.buspro[index] = null;
		Refresh();
		PlayerData.Save();
		Singleton<SoundController>.Instance.pauseBackgroundMusic();
		Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene(GameConsts.DEFAULT_SCENE_GAME_NAME, 50);
	}

	// The maps of a mode come in turn, counted in PlayerData.currentmap* (a level-up starts them anew).
	static Dictionary<string, object> NextMap(int mode)
	{
		PlayerData data = PlayerData.Current;
		List<object> pack = GameModel.Instance.userPack[mode];
		int next = mode == GameConsts.DEFAULT_MODE_FEED_TYPE_ID ? data.currentmapfeed++ : mode == GameConsts.DEFAULT_MODE_GIFT_TYPE_ID ? data.currentmapgift++
			: mode == GameConsts.DEFAULT_MODE_LOCKET_TYPE_ID ? data.currentmaplocket++ : data.currentmapbaking++;
		return pack[next % pack.Count] as Dictionary<string, object>;
	}
}
