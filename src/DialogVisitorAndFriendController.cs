using UnityEngine.UI;

/// <summary>
/// The garden's button that opens the visitors' and friends' dialog. It takes no tap while an item,
/// a cat or the camera is being dragged over the garden, and takes taps again when the drag ends.
/// </summary>
public class DialogVisitorAndFriendController : Singleton<DialogVisitorAndFriendController>
{
	public const string PREFAB_DIALOG_VISITOR_AND_FRIEND = "prefabs/simulation/DialogVisitorAndFriend";

	public Button openButton;

	/// <summary>
	/// The button's tap: opens the visitors' and friends' dialog.
	/// </summary>
	public void OnTouchOpen()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		AppManager.ShowDialog(PREFAB_DIALOG_VISITOR_AND_FRIEND);
	}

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
