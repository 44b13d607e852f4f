// Stand-in for Unity Ads (UnityEngine.Advertisements): there is no ad network, so no ad is ready unless a test sets Advertisement.AdsReady; a ready ad plays to the end at once.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		/// <summary>Test switch: true makes every placement ready. False by default.</summary>
		public static bool AdsReady = false;
		/// <summary>The placements that were shown, in order.</summary>
		public static readonly List<string> ShownPlacements = new List<string>();

		public static bool IsReady(string placementId)
		{
			return AdsReady;
		}

		/// <summary>A placement that is not ready answers Failed, as the real SDK does.</summary>
		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = ShowResult.Failed;
			if (IsReady(placementId))
			{
				ShownPlacements.Add(placementId);
				result = ShowResult.Finished;
			}
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(result);
			}
		}
	}
}
