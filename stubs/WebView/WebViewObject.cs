// Stand-in for the unity-webview plugin (WebViewObject): there is no browser here; it keeps whether it is shown.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	private bool _visibility;

	public void SetVisibility(bool v)
	{
		_visibility = v;
	}

	public bool GetVisibility()
	{
		return _visibility;
	}
}
