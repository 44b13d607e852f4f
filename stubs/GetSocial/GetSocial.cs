// Stand-in for the GetSocial SDK (social service, no server here): GetSocial and GetSocial.User. The SDK never reaches
// its service: the user stays an anonymous one with no id, name or avatar, and every call that needs the service
// answers through its failure callback.
using System;
using UnityEngine;

namespace GetSocialSdk.Core
{
	public static class GetSocial
	{
		static string language = "en";

		/// <summary>Sets the language of the SDK's own texts by language code ("en", "zh-Hans", ...).</summary>
		public static bool SetLanguage(string languageCode)
		{
			if (string.IsNullOrEmpty(languageCode))
			{
				return false;
			}
			language = languageCode;
			return true;
		}

		public static void PostActivityToGlobalFeed(ActivityPostContent content, Action<ActivityPost> onSuccess, Action<GetSocialError> onFailure)
		{
			Fail("PostActivityToGlobalFeed", onFailure);
		}

		static void Fail(string what, Action<GetSocialError> onFailure)
		{
			GetSocialError error = GetSocialError.NoService(what);
			Debug.LogWarning("GetSocial (" + language + "): " + error.Message);
			if (onFailure != null)
			{
				onFailure(error);
			}
		}

		/// <summary>The current user: anonymous, with no id, name or avatar, since no service signs it in.</summary>
		public static class User
		{
			public static string Id
			{
				get { return string.Empty; }
			}

			public static string DisplayName
			{
				get { return string.Empty; }
			}

			public static string AvatarUrl
			{
				get { return string.Empty; }
			}

			public static void SetDisplayName(string displayName, Action onComplete, Action<GetSocialError> onFailure)
			{
				Fail("SetDisplayName", onFailure);
			}
		}
	}
}
