using UnityEngine;

/// <summary>
/// The sign-in web page over the options dialog. While the dialog marks it open, the dialog's back
/// key closes it instead of the dialog.
/// </summary>
public class WebviewSigninC4 : MonoBehaviour
{
	public void CloseWebView()
	{
		DialogOptionBehaviour dialog = GetComponentInParent<DialogOptionBehaviour>();
		if (dialog != null)
		{
			dialog.isShowWebView = false;
		}
	}
}
