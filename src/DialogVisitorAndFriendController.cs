using UnityEngine.UI;

/// <summary>
/// The garden's button that opens the visitors' and friends' dialog. It takes no tap while an item,
/// a cat or the camera is being dragged over the garden, and takes taps again when the drag ends.
/// </summary>
public class DialogVisitorAndFriendController : Singleton<DialogVisitorAndFriendController>
{
	public Button openButton;

	public void EnableOpen()
	{
		// An instance made on demand outside a garden scene has no button to gate.
		if (openButton != null)
		{
			openButton.interactable = true;
		}
	}

	public void DisableOpen()
	{
		if (openButton != null)
		{
			openButton.interactable = false;
		}
	}
}
