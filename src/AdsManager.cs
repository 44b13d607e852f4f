using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the rewarded videos. Each AdsId is shown on the ad placement of the same name.
/// </summary>
public class AdsManager : Singleton<AdsManager>
{
	public bool GetIsReady(AdsId id)
	{
		return Advertisement.IsReady(id.ToString());
	}

	/// <summary>
	/// onSuccess runs only when the video was watched to the end. An ad that is not ready, or that
	/// fails, runs onFail; a skipped one runs onSkip, or onFail when no onSkip is given.
	/// </summary>
	public void ShowRewardedVideoAds(AdsId id, Action onSuccess, Action onFail = null, Action onSkip = null)
	{
		if (!GetIsReady(id))
		{
			Debug.Log("Rewarded video " + id + " is not ready");
			AppManager.SafeCall(onFail);
			return;
		}

		ShowOptions options = new ShowOptions();
		options.resultCallback = delegate(ShowResult result)
		{
			switch (result)
			{
				case ShowResult.Finished:
					AppManager.SafeCall(onSuccess);
					break;
				case ShowResult.Skipped:
					AppManager.SafeCall(onSkip != null ? onSkip : onFail);
					break;
				default:
					AppManager.SafeCall(onFail);
					break;
			}
		};
		Advertisement.Show(id.ToString(), options);
	}
}
