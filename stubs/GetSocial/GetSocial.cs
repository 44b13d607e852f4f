// Stand-in for the GetSocial SDK (social service, no server here): GetSocial and GetSocial.User. Init never completes,
// the user stays an anonymous one with no id, and every call that needs the service answers through its failure callback.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GetSocialSdk.Core
{
	public static class GetSocial
	{
		static readonly List<Action> whenInitialized = new List<Action>();
		static string language = "en";

		/// <summary>Asks for a connection to the service; there is none here, so the SDK stays uninitialized.</summary>
		public static void Init()
		{
			Init(null);
		}

		public static void Init(string appId)
		{
			Debug.Log("GetSocial: no service to connect to" + (string.IsNullOrEmpty(appId) ? string.Empty : " for app " + appId) + "; staying uninitialized");
		}

		public static bool IsInitialized
		{
			get { return false; }
		}

		/// <summary>The action runs once the SDK is initialized, which never happens without the service.</summary>
		public static void WhenInitialized(Action action)
		{
			if (action != null)
			{
				whenInitialized.Add(action);
			}
		}

		/// <summary>Sets the language of the SDK's texts by language code ("en", "zh-Hans", ...).</summary>
		public static bool SetLanguage(string languageCode)
		{
			if (string.IsNullOrEmpty(languageCode))
			{
				return false;
			}
			language = languageCode;
			return true;
		}

		public static string GetLanguage()
		{
			return language;
		}

		/// <summary>The invite channels the service offers: none without it.</summary>
		public static InviteChannel[] GetInviteChannels()
		{
			return new InviteChannel[0];
		}

		public static bool IsInviteChannelAvailable(string channelId)
		{
			foreach (InviteChannel channel in GetInviteChannels())
			{
				if (channel.Id == channelId && channel.IsEnabled)
				{
					return true;
				}
			}
			return false;
		}

		public static void SendInvite(string channelId, Action onComplete, Action onCancel, Action<GetSocialError> onFailure)
		{
			Fail("SendInvite(" + channelId + ")", onFailure);
		}

		public static void PostActivityToGlobalFeed(ActivityPostContent content, Action<ActivityPost> onSuccess, Action<GetSocialError> onFailure)
		{
			Fail("PostActivityToGlobalFeed", onFailure);
		}

		public static void PostActivityToFeed(string feed, ActivityPostContent content, Action<ActivityPost> onSuccess, Action<GetSocialError> onFailure)
		{
			Fail("PostActivityToFeed(" + feed + ")", onFailure);
		}

		public static void GetActivities(ActivitiesQuery query, Action<List<ActivityPost>> onSuccess, Action<GetSocialError> onFailure)
		{
			Fail("GetActivities(" + query.Feed + ")", onFailure);
		}

		public static void LikeActivity(string activityId, bool isLiked, Action<ActivityPost> onSuccess, Action<GetSocialError> onFailure)
		{
			Fail("LikeActivity(" + activityId + ")", onFailure);
		}

		static void Fail(string what, Action<GetSocialError> onFailure)
		{
			GetSocialError error = GetSocialError.NoService(what);
			Debug.LogWarning("GetSocial: " + error.Message);
			if (onFailure != null)
			{
				onFailure(error);
			}
		}

		/// <summary>
		/// The current user. Without the service it is an anonymous user with no id, name or avatar, and
		/// changing it or signing it in fails.
		/// </summary>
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

			public static bool IsAnonymous
			{
				get { return true; }
			}

			public static Dictionary<string, string> AuthIdentities
			{
				get { return new Dictionary<string, string>(); }
			}

			public static void SetDisplayName(string displayName, Action onComplete, Action<GetSocialError> onFailure)
			{
				Fail("SetDisplayName", onFailure);
			}

			public static void SetAvatarUrl(string avatarUrl, Action onComplete, Action<GetSocialError> onFailure)
			{
				Fail("SetAvatarUrl", onFailure);
			}

			public static void AddAuthIdentity(AuthIdentity identity, Action onComplete, Action<GetSocialError> onFailure, Action<PublicUser> onConflict)
			{
				Fail("AddAuthIdentity(" + identity.ProviderId + ")", onFailure);
			}

			public static void RemoveAuthIdentity(string providerId, Action onSuccess, Action<GetSocialError> onFailure)
			{
				Fail("RemoveAuthIdentity(" + providerId + ")", onFailure);
			}

			public static void SwitchUser(AuthIdentity identity, Action onSuccess, Action<GetSocialError> onFailure)
			{
				Fail("SwitchUser(" + identity.ProviderId + ")", onFailure);
			}

			public static void Reset(Action onSuccess, Action<GetSocialError> onFailure)
			{
				Fail("Reset", onFailure);
			}

			public static void GetFriends(Action<List<PublicUser>> onSuccess, Action<GetSocialError> onFailure)
			{
				Fail("GetFriends", onFailure);
			}

			public static void AddFriend(string userId, Action<int> onSuccess, Action<GetSocialError> onFailure)
			{
				Fail("AddFriend(" + userId + ")", onFailure);
			}
		}
	}
}
