// Stand-in for the GetSocial SDK (social service): GetSocial and GetSocial.User, with no network. The activities posted
// to the global feed are kept in getsocial.json in the server folder (EngineHost.ServerFolder), the picture of each
// beside it as a PNG file, so that every player of that server sees them. The device's user, made on first use, is kept
// in getsocial.json in the device's files folder (Application.persistentDataPath): its id across runs, with the display
// name it is given. A call the folder cannot take answers through its failure callback.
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
			Change(EngineHost.ServerFolder, "PostActivityToGlobalFeed", service =>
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

		// Reads getsocial.json in the folder, lets the call change it and writes it back; then onDone, or onFailure when
		// the folder cannot be read or written.
		static void Change(string folder, string what, Action<JObject> change, Action onDone, Action<GetSocialError> onFailure)
		{
			try
			{
				string file = Path.Combine(folder, "getsocial.json");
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
				Change(Application.persistentDataPath, "User", service => value = (string)Current(service)[key] ?? string.Empty, null, null);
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
				Change(Application.persistentDataPath, "SetDisplayName", service => Current(service)["displayName"] = displayName, onComplete, onFailure);
			}
		}
	}
}
