// Stand-in for the GetSocial SDK UI (social service, no server here): GetSocialUi views; Show() refuses (returns
// false, no view opens and no view callback runs) since the service behind the views cannot be reached.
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
		public string Feed { get; private set; }

		internal ActivityFeedViewBuilder(string feed)
		{
			Feed = feed;
		}

		/// <summary>The callbacks run when the view opens and closes; it never opens here, so they are not kept.</summary>
		public ActivityFeedViewBuilder SetViewStateCallbacks(Action onOpen, Action onClose)
		{
			return this;
		}

		/// <summary>Opens the view; false when it cannot be shown, which is always the case here.</summary>
		public bool Show()
		{
			Debug.LogWarning("GetSocialUi: cannot show the activity feed \"" + Feed + "\": the GetSocial service cannot be reached");
			return false;
		}
	}
}
