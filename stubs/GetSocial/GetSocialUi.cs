// Stand-in for the GetSocial SDK UI (social service, no server here): GetSocialUi views; Show() refuses (returns false,
// no view opens) since the service behind the views cannot be reached.
using System;
using GetSocialSdk.Core;
using UnityEngine;

namespace GetSocialSdk.Ui
{
	public static class GetSocialUi
	{
		public static ActivityFeedViewBuilder CreateGlobalActivityFeedView()
		{
			return new ActivityFeedViewBuilder(ActivitiesQuery.GlobalFeed);
		}

		public static ActivityFeedViewBuilder CreateActivityFeedView(string feed)
		{
			return new ActivityFeedViewBuilder(feed);
		}

		public static InvitesViewBuilder CreateInvitesView()
		{
			return new InvitesViewBuilder();
		}

		/// <summary>Closes the open GetSocial view; there is never one open here.</summary>
		public static bool CloseView(bool saveViewState = false)
		{
			return false;
		}
	}

	public abstract class ViewBuilder<T> where T : ViewBuilder<T>
	{
		protected string windowTitle;
		protected Action onOpen;
		protected Action onClose;

		public T SetWindowTitle(string title)
		{
			windowTitle = title;
			return (T)this;
		}

		public T SetViewStateCallbacks(Action onOpen, Action onClose)
		{
			this.onOpen = onOpen;
			this.onClose = onClose;
			return (T)this;
		}

		/// <summary>Opens the view; false when it cannot be shown (always here: no service), and no callback runs.</summary>
		public bool Show()
		{
			Debug.LogWarning("GetSocialUi: cannot show " + GetType().Name + " \"" + windowTitle + "\": the GetSocial service cannot be reached");
			return false;
		}
	}

	public class ActivityFeedViewBuilder : ViewBuilder<ActivityFeedViewBuilder>
	{
		public string Feed { get; private set; }
		Action<string, ActivityPost> buttonActionListener;

		internal ActivityFeedViewBuilder(string feed)
		{
			Feed = feed;
		}

		public ActivityFeedViewBuilder SetButtonActionListener(Action<string, ActivityPost> listener)
		{
			buttonActionListener = listener;
			return this;
		}
	}

	public class InvitesViewBuilder : ViewBuilder<InvitesViewBuilder>
	{
		Action<string> onInviteComplete;
		Action<string> onInviteCancel;
		Action<string, GetSocialError> onInviteFailure;

		internal InvitesViewBuilder()
		{
		}

		public InvitesViewBuilder SetInviteCallbacks(Action<string> onInviteComplete, Action<string> onInviteCancel, Action<string, GetSocialError> onInviteFailure)
		{
			this.onInviteComplete = onInviteComplete;
			this.onInviteCancel = onInviteCancel;
			this.onInviteFailure = onInviteFailure;
			return this;
		}
	}
}
