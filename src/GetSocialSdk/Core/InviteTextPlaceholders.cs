using System;

namespace GetSocialSdk.Core
{
	/// <summary>
	/// Invite text must contain this exact token, brackets included, to receive the link.
	/// </summary>
	public static class InviteTextPlaceholders
	{
		/// <summary>
		/// Placeholder used to specify place where link to the app should be put in the invite text
		/// </summary>
		public const String PlaceholderAppInviteUrl = "[APP_INVITE_URL]";
	}
}
