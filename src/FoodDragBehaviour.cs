/*
 * Lets the player drag a portion of fish and drop it in the garden as a new saved food object, or
 * back into the bowl. Reset must run before activation to read the current garden and allow
 * dragging. The first frame without the mouse held ends the drag, and EndDrag hides the object,
 * which stops its Update.
 */
using UnityEngine;


public class FoodDragBehaviour : MonoBehaviour {
	public FoodBowlBehaviour foodBowl;
	public GameObject foodPrefab;
	public int numOfFood;
	private Vector3 startPos;
	private Vector3 currentGardenPos;
	private bool canDrag;
	public TextMesh txtNum;

    void Start() {
	    startPos = transform.position;
	    currentGardenPos = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.transform.position;
    }

	void Update() {
		if (Input.GetMouseButton(0) && canDrag) {
			UpdateDrag();
		} else {
			// Also runs on the first frame if the button is already up, so the portion is dropped
			// at once.
			OnMouseRelease();
		}
	}

	public void UpdateDrag() {
		Vector3 mousePos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
		// Keeps the item below y 7.5 and within 4.6 units of the garden's x: with the garden at x
		// 10, a mouse at x 16 gives 14.6.
		if (mousePos.y > 7.5f) {
			mousePos.y = 7.5f;
		}
		if (mousePos.x - currentGardenPos.x < -4.6f) {
			mousePos.x = currentGardenPos.x - 4.6f;
		}
		if (mousePos.x - currentGardenPos.x > 4.6f) {
			mousePos.x = currentGardenPos.x + 4.6f;
		}
		transform.position = new Vector3(mousePos.x, mousePos.y, 0f);
	}

	public void Reset() {
		currentGardenPos = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.transform.position;
		canDrag = true;
	}

	public void OnMouseRelease(){
		Collider2D[] nearColliders =  Physics2D.OverlapCircleAll(this.transform.position, 1f);
		bool isTouchObstacle = false;
		for (int i = 0; i < nearColliders.Length ; i++) {
			if (nearColliders [i].tag == "obstacle") {
				isTouchObstacle = true;
				break;
			}
		}
		// A drop counts as on the ground only above a fixed child point of the garden plus one
		// unit, with no "obstacle" collider within one unit; otherwise the fish go back to the
		// bowl.
		if ( transform.position.y > MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.transform.GetChild(1).GetChild(3).position.y + 1 && !isTouchObstacle ) {
			OnDragOnGround();
		}
		else {
			OnDragOnFoodBowl();
		}
		EndDrag();
		canDrag = false;
	}

	public void OnDragOnFoodBowl(){
		foodBowl.foods += numOfFood;
		foodBowl.UpdateFoodNumber();
	}

	public void OnDragOnGround(){
		GameObject foodObj = GameObject.Instantiate(foodPrefab);
		foodObj.transform.SetParent(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.transform);
		Vector3 pos = transform.position;
		pos.z = 5f;
		foodObj.transform.position = pos;
		foodObj.GetComponent<FishBowlBehavior>().prop.NumOfFood = numOfFood;
		// The bowl is kept with the player's data as its fish are taken, not only when the app pauses.
		foodObj.GetComponent<FishBowlBehavior>().Save();
		// The bowl's count already excludes this portion, so the stored total drops by it.
		PlayerData.Current.fish = foodBowl.foods;
		PlayerData.Current.numOfTimesToFeed++;
	}

	public void EndDrag(){
		transform.position = startPos;
		gameObject.SetActive(false);
		foodBowl.EnableRaycast ();
	}
}
