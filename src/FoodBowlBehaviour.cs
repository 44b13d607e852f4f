/*
 * Shows the fish count and hands out fish in portions. A tap loads up to 30 fish into the drag
 * item and takes them from foods, and FoodDragBehaviour then puts them back or drops them in the
 * garden. Only UpdateFoodNumber(int) and a ground drop write the count to PlayerData.
 */
using UnityEngine;

public class FoodBowlBehaviour : MonoBehaviour {

	public FoodDragBehaviour dragItem;
	public TextMesh txtNum;
	public CircleCollider2D col;
	private int min = 30;
	public int foods;

	void Start () {

		foods = PlayerData.Current.fish;
		if ( foods <= 0 ){
			txtNum.text = "+90";
		}
		else {
			txtNum.text = foods.ToString ();
		}
	}

	public void DisableRaycast(){
		col.enabled = false;
	}

	public void EnableRaycast(){
		col.enabled = true;
	}

	public void OnMouseDown(){
		if(PanelItemBehaviour.Instance.state == Panel.State.APPEAR){
			return;
		}
		// At the bus stop and the world gate there is no garden to put food in.
		if(MonoSingleton<SimulationInstanceBehaviour>.Instance.isStartMoving || MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden == null){
			return;
		}

		// The collider stays off while the drag item is out so another tap cannot hand out more
		// fish; EndDrag turns it back on.
		DisableRaycast ();
		dragItem.Reset ();

		// With 75 fish the drag item takes 30 and 45 stay in the bowl; with 12 it takes all 12.
		if ( foods >= min ){
			dragItem.gameObject.SetActive(true);
			dragItem.numOfFood = min ;
			foods -= min ;
			dragItem.txtNum.text = dragItem.numOfFood.ToString ();
		}
		else if ( foods > 0 ) {
			dragItem.gameObject.SetActive(true);
			dragItem.numOfFood = foods;
			foods = 0;
			dragItem.txtNum.text = dragItem.numOfFood.ToString ();
		}
		else {
			Singleton<DressingRoomBehaviour>.Instance.HidePanel();
			MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false,true);
			MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive (true);
			MonoSingleton<SimulationInstanceBehaviour>.Instance.DisableTouchHUD();
			AppManager.ShowDialog("prefabs/simulation/DialogMoreFood");
			// No drag item starts here, so the collider is switched back on directly.
			EnableRaycast();
		}

		UpdateFoodNumber();
	}

	public void UpdateFoodNumber(){
		if (foods == 0 ){
			txtNum.text = "+90";
		}
		else {
			txtNum.text = foods.ToString();
		}
	}

	public void UpdateFoodNumber(int value){
		foods = value;

		if (foods <= 0 ){
			txtNum.text = "+90";
		}
		else {
			txtNum.text = foods.ToString();
		}

		PlayerData.Current.fish = foods;
	}
}
