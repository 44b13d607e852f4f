// Stand-in for the GetSocial SDK UI (social service): GetSocialUi views. There is no screen to draw a view on, so
// Show() opens the view and closes it at once: its open callback runs, then its close callback.
using System;
using UnityEngine;

namespace GetSocialSdk.Ui
{
	public static class GetSocialUi
	{
		public static ActivityFeedViewBuilder CreateGlobalActivityFeedView()
		{
			return new ActivityFeedViewBuilder("g-global");
		}
	}

	public class ActivityFeedViewBuilder
	{
		private readonly string feed;
		private Action onOpen;
		private Action onClose;

		internal ActivityFeedViewBuilder(string feed)
		{
			this.feed = feed;
		}

		public ActivityFeedViewBuilder SetViewStateCallbacks(Action onOpen, Action onClose)
		{
			this.onOpen = onOpen;
			this.onClose = onClose;
			return this;
		}

		/// <summary>Opens the view (and, with nothing to draw it on, closes it); true when it was shown.</summary>
		public bool Show()
		{
			Debug.Log("GetSocialUi: the activity feed \"" + feed + "\" opens and closes");
			if (onOpen != null) onOpen();
			if (onClose != null) onClose();
			return true;
		}
	}
}
