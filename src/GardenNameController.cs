/*
 * Lets the player rename the garden through the shared GardenName input field, and puts the old
 * name back if the edit ends empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class GardenNameController : MonoBehaviour {

	private string previousName = string.Empty ;
	// Use this for initialization
	public void Start () {
		MonoSingleton<SimulationInstanceBehaviour>.Instance.GardenName.onEndEdit.AddListener (delegate( string obj) {
			OnChangeValue(obj);
		});
	}
	
	public void OnMouseUp () {
		// Remembers the name from before editing so that OnChangeValue can restore it, then
		// enables and focuses the field.
		previousName = MonoSingleton<SimulationInstanceBehaviour>.Instance.GardenName.text; 
		MonoSingleton<SimulationInstanceBehaviour>.Instance.GardenName.enabled = true;
		MonoSingleton<SimulationInstanceBehaviour>.Instance.GardenName.ActivateInputField ();
		
	}

	public void OnChangeValue(string value)
	{
		// Only a null or empty result is undone; any other text is kept as typed.
		if(string.IsNullOrEmpty(value) || value.Length == 0)
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.GardenName.text =  previousName;
		}
	}
}
