// Stand-in for the GetSocial SDK (social service): GetSocial and GetSocial.User, with no network. The service is kept
// in getsocial.json in the server folder (EngineHost.ServerFolder): one local user, made on first use, whose id is kept
// across runs with the display name it is given, and the activities posted to the global feed (the picture of each
// beside it as a PNG file). A call the folder cannot take answers through its failure callback.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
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

		/// <summary>Keeps the post, by the current user, in the "activities" list.</summary>
		public static void PostActivityToGlobalFeed(ActivityPostContent content, Action<ActivityPost> onSuccess, Action<GetSocialError> onFailure)
		{
			Change("PostActivityToGlobalFeed", service =>
			{
				JArray activities = service["activities"] as JArray;
				if (activities == null)
				{
					service["activities"] = activities = new JArray();
				}
				JObject post = new JObject();
				post["id"] = Guid.NewGuid().ToString("N");
				post["feed"] = "g-global";
				post["author"] = User.Id;
				post["text"] = content.Text;
				if (content.Image != null)
				{
					post["image"] = "activity-" + post["id"] + ".png";
					File.WriteAllBytes(Path.Combine(EngineHost.ServerFolder, (string)post["image"]), content.Image.EncodeToPNG());
				}
				activities.Add(post);
			}, () => { if (onSuccess != null) onSuccess(new ActivityPost()); }, onFailure);
		}

		// Reads getsocial.json, lets the call change it and writes it back; then onDone, or onFailure when the folder
		// cannot be read or written.
		static void Change(string what, Action<JObject> change, Action onDone, Action<GetSocialError> onFailure)
		{
			try
			{
				string file = Path.Combine(EngineHost.ServerFolder, "getsocial.json");
				JObject service = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
				change(service);
				File.WriteAllText(file, service.ToString(Formatting.Indented));
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
			{
				GetSocialError error = new GetSocialError(what + " failed: " + e.Message);
				Debug.LogWarning("GetSocial (" + language + "): " + error.Message);
				if (onFailure != null)
				{
					onFailure(error);
				}
				return;
			}
			if (onDone != null)
			{
				onDone();
			}
		}

		/// <summary>The current user: the one local user, with no avatar.</summary>
		public static class User
		{
			// The "user" entry of getsocial.json, made with a new id when there is none.
			static JObject Current(JObject service)
			{
				JObject user = service["user"] as JObject;
				if (user == null)
				{
					service["user"] = user = new JObject();
					user["id"] = Guid.NewGuid().ToString("N");
					user["displayName"] = string.Empty;
				}
				return user;
			}

			static string Read(string key)
			{
				string value = string.Empty;
				Change("User", service => value = (string)Current(service)[key] ?? string.Empty, null, null);
				return value;
			}

			public static string Id
			{
				get { return Read("id"); }
			}

			public static string DisplayName
			{
				get { return Read("displayName"); }
			}

			public static string AvatarUrl
			{
				get { return string.Empty; }
			}

			public static void SetDisplayName(string displayName, Action onComplete, Action<GetSocialError> onFailure)
			{
				Change("SetDisplayName", service => Current(service)["displayName"] = displayName, onComplete, onFailure);
			}
		}
	}
}
