/*
 * Handles presses on the ground collider. A press records the world start point. A drag pans the
 * simulation once the horizontal travel reaches 0.2 units. A release with no more than 0.1 units
 * of horizontal travel counts as a tap. A tap closes panels and, outside a garden, triggers the
 * first bus or skyMove object under the pointer. A press inside a garden above a bound child opens
 * that garden's touch handler; outside a garden it cancels an open donation.
 */
using System;
using UnityEngine;

public class GroundMove : MonoBehaviour
{
    const string GARDEN_NAME_INPUT = "GardenName";
    private Vector3 startPos;
    void Start ()
    {
    }

    public void OnMouseDown()
    {
		startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if(SimulationInstanceBehaviour.Instance.currentGarden != null) {
			// Uses child index 3 of the garden bound; a press above its y counts as touching the
			// garden.
			if(startPos.y > SimulationInstanceBehaviour.Instance.currentGarden.bound.GetChild(3).transform.position.y){
				// Strips the leading "Garden" from the ID, so "Garden2" gives "2".
				string gardenName=SimulationInstanceBehaviour.Instance.currentGarden.mInfo.mID.Substring("Garden".Length);
                TouchGardenBehaviour.Instance.OnTouch(gardenName);
            }
        } else{
       		if (SimulationInstanceBehaviour.Instance.DonateBox != null)  {
		   		SimulationInstanceBehaviour.Instance.DonateBox.cancelDonate();
            }
        }
	}
	public void OnMouseDrag()
	{
		Vector3 currPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		currPos -= startPos;
        // Small horizontal moves are ignored so that a tap does not pan.
        if(Math.Abs(currPos.x) <0.2f) {
			return;
        }
		if(DressingRoomBehaviour.Instance.state != DressingRoomBehaviour.DressingRoomState.Disappear)
			DressingRoomBehaviour.Instance.HidePanel();
        SimulationInstanceBehaviour.Instance.move(currPos);
    }
	public void OnMouseUp()
	{
		// Release is sent first, for both drags and taps.
		SimulationInstanceBehaviour.Instance.release();
		Vector3 currPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		currPos -= startPos;
		if(Math.Abs(currPos.x) > 0.1f) {
			return;
		}
		// Panels stay open while the cat name field has focus.
		if(!DressingRoomBehaviour.Instance.txtCatName.isFocused){
			DressingRoomBehaviour.Instance.HidePanel();
			GameObject tut =SimulationInstanceBehaviour.Instance.cameraBehaviour.TutorialCamera;
			if(tut!=null && tut.activeInHierarchy){
				SimulationInstanceBehaviour.Instance.cameraBehaviour.hideTutorial();
				SimulationInstanceBehaviour.Instance.showUI();
			}
			SimulationInstanceBehaviour.Instance.closePanelItem();
		}
		if(SimulationInstanceBehaviour.Instance.currentGarden == null){
			Vector3 fingerPosition = AppManager.Instance.GetMouseWorldPosition(Camera.main);
			Vector3 newPosition = new Vector3(fingerPosition.x,  fingerPosition.y, 0);
			RaycastHit2D[] hit = Physics2D.RaycastAll(newPosition,Vector2.zero);
			for(int i=0; i <hit.Length;i++){
				// Only the first bus or skyMove hit is handled, in the order RaycastAll returns.
				if(hit[i].transform.tag == "bus") {
					BusBehaviour bus = hit[i].transform.GetComponent<BusBehaviour>();
					bus.enable();
					break;
				} else  if(hit[i].transform.tag == "skyMove") {
					try{
						if(!SimulationInstanceBehaviour.Instance.whatNew.gameObject.activeInHierarchy){
							hit[i].transform.GetComponent<NewGardenChange>().DoChange();
						}
					}catch{

					}
					break;
				}
			}
		}
	}
}
