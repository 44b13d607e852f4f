/*
 * Generic dialog base that publishes itself as the static Instance of T on Start and can grey out
 * and disable, or restore, every button in ButtonArr at once.
 */
using UnityEngine;

using UnityEngine.UI;

public class StaticDialog<T> : Dialog where T : MonoBehaviour {
	public static T Instance;
	public GameObject[] ButtonArr;
	
	protected override void Start ()
	{
		base.Start ();
		// Each closed type T has its own Instance, and a later-started dialog of the same type
		// replaces it.
		Instance = this as T;
	}
	
	public void disableAllButton(){
		for(int i=0; i< ButtonArr.Length; i++)
		{
			disableButton(ButtonArr[i]);
		}	
	}
	
	public void enableAllButton(){
		for(int i=0; i<ButtonArr.Length; i++)
		{
			enableButton(ButtonArr[i]);
		}	
	}
	
	protected virtual void disableButton(GameObject button){
		
		button.GetComponent<Image>().color = Color.gray;
		button.GetComponent<Button>().enabled = false;
		// Buttons with no children only have their image colour and Button enabled state changed.
		if (button.transform.childCount == 0) 
				{
					return;
				}

		Transform t = button.transform.GetChild (0);
		if (t != null) 
		{
						// The first child's Text is tinted along with the button.
						Text text = t.GetComponent<Text> ();

						text.color = Color.gray;
				}
	}
	
	protected virtual void enableButton(GameObject button){
		button.GetComponent<Image>().color = Color.white;
		button.GetComponent<Button>().enabled = true;
		if(button.transform.childCount == 0)
        {
            return;
        }
			

		Transform t = button.transform.GetChild (0);
		if (t != null) 
				{
						Text text = t.GetComponent<Text> ();
						text.color = Color.white;
				}
	}
}
