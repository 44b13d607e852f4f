using UnityEngine;

/// <summary>
/// The sign-in web page shown over the options dialog. While it is open the dialog's back key
/// closes it instead of the dialog.
/// </summary>
public class WebviewSigninC4 : MonoBehaviour
{
	public WebViewObject webViewObject;

	public void CloseWebView()
	{
		if (webViewObject != null)
		{
			webViewObject.SetVisibility(false);
			Destroy(webViewObject.gameObject);
			webViewObject = null;
		}
		DialogOptionBehaviour dialog = GetComponentInParent<DialogOptionBehaviour>();
		if (dialog != null)
		{
			dialog.isShowWebView = false;
		}
	}
}
