/*
 * Shows a free reward described by a dictionary of text values and credits it when the dialog is
 * closed. Setup reads INFO, REWARD_TYPE, DESC, CATNAME and QUANTITY, picks which icon or cat model
 * to show, and keeps the type, quantity and cat name in fields. OnTouchCloseButton then uses those
 * fields in SaveReward to add the cat, coins, diamonds or fish and save the player data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogFreeCatBehaviour : Dialog {

	public Transform meowHolder;
	public GameObject coin;
	public GameObject diamond;
	public GameObject fish;
	public Text txtInfo;
	public Text txtDesc;
	string info;
	FreeStuffType type;
	string desc;
	int quantity;
	string catname;

	public void Setup(Dictionary<string, string> dict){
		if ( dict == null ){
			return;
		}
		dict.TryGetValue ("INFO", out info);

		string strType = string.Empty;
		// A missing or unknown REWARD_TYPE leaves type unchanged, which on a new dialog is CAT,
		// the enum's first value.
		dict.TryGetValue ("REWARD_TYPE", out strType);
		if (strType == "CAT") {
			type = FreeStuffType.CAT;
		} else if (strType == "DIAMOND") {
			type = FreeStuffType.DIAMOND;
		} else if (strType == "COIN") {
			type = FreeStuffType.COIN;
		} else if (strType == "FISH") {
			type = FreeStuffType.FISH;
		}

		dict.TryGetValue ("DESC", out desc);
		dict.TryGetValue ("CATNAME", out catname);
		string q;
		if (dict.TryGetValue ("QUANTITY", out q)) {
			if (q != null) {
				// Text that is not a whole number makes int.Parse throw; with no QUANTITY the
				// amount stays zero.
				quantity = int.Parse (q.ToString ());
			}
		}
		if ( !string.IsNullOrEmpty(info) ){
			txtInfo.text = info;
		}
		txtDesc.text = desc;
		switch (type) {
		case FreeStuffType.CAT:
			if( !string.IsNullOrEmpty( catname) ){
				// The cat model is loaded by name from prefabs/ai/meowUI and shown at 0.7 scale
				// inside meowHolder.
				GameObject c = (GameObject)Instantiate (Resources.Load ("prefabs/ai/meowUI/" + catname));
				c.transform.SetParent (meowHolder);
				c.transform.localScale = Vector3.one * 0.7f;
				c.transform.localPosition = Vector3.zero;
			}
			break;
		case FreeStuffType.DIAMOND:
			diamond.SetActive (true);
			break;
		case FreeStuffType.COIN:
			coin.SetActive (true);
			break;
		case FreeStuffType.FISH:
			fish.SetActive (true);
			break;
		}
	}
	public void Setup(Dictionary<string, object> dict){
		// Turns each value into text with ToString and keeps null values as null; a null
		// dictionary stays null, so the string overload returns at once.
		Dictionary<string, string> values = null;
		if (dict != null) {
			values = new Dictionary<string, string> ();
			foreach (KeyValuePair<string, object> pair in dict) {
				values [pair.Key] = pair.Value != null ? pair.Value.ToString () : null;
			}
		}
		Setup (values);
	}

	enum FreeStuffType {
		CAT,
		DIAMOND,
		COIN,
		FISH
	}

	public override void OnTouchCloseButton ()
	{
		this.hideWithAction (() => { destroy(); 
			if ( mEndAction != null){
				AppManager.SafeCall(mEndAction);
			}
		});
		// The reward is credited right away while the hide animation runs, but the end action runs
		// only after the dialog is destroyed.
		SaveReward ();
		Singleton<SoundController>.Instance.playButtonSound ();
	}

	void SaveReward(){
		if (type == FreeStuffType.CAT) {
			if (!string.IsNullOrEmpty (catname)) {
				PanelItemBehaviour.Instance.returnCatToPanel (catname, true, true);
				PanelItemBehaviour.Instance.updateNotice ();
				Singleton<AchievementController>.Instance.SetCollectMeowEvent ();
				MonoSingleton<SimulationInstanceBehaviour>.Instance.ReloadCatbook ();
			}
		} else if (type == FreeStuffType.COIN) {
			PlayerData.Current.coin += quantity;
			MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond (true);
			MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowCoinFlyEffect (Vector3.zero, 5, 1, "top", 10);

		} else if (type == FreeStuffType.DIAMOND) {
			PlayerData.Current.diamond += quantity;
			MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond (true);
			MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDiamondFlyEffect (Vector3.zero, 5, 1, "top", 10);
		} else if (type == FreeStuffType.FISH) {
			PlayerData.Current.fish += quantity;
			MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.UpdateFoodNumber (PlayerData.Current.fish);
			MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowFishFlyEffect (Vector3.zero, 5, 1, "top", 10);
		}
		PlayerData.Save ();
	}
}
