// Stand-in for the DeltaDNA SDK: DDNA starts with no network, keeps every event it is given and answers an engagement,
// a frame later, with the response that engage.json in the server folder (EngineHost.ServerFolder) holds for its decision
// point - the campaigns an operator set up, e.g. {"OfferDecisionPoint": {"parameters": {"offerString": "..."}}}. No entry
// (or no file), no parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DeltaDNA
{
	public class DDNA : MonoBehaviour
	{
		private const string USER_ID_KEY = "DDSDK_USER_ID";
		private static DDNA _instance;

		/// <summary>The events recorded since the SDK started, oldest first.</summary>
		public readonly List<GameEvent> RecordedEvents = new List<GameEvent>();
		/// <summary>The engagements requested since the SDK started, oldest first.</summary>
		public readonly List<Engagement> RequestedEngagements = new List<Engagement>();

		public static DDNA Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject("DeltaDNA");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<DDNA>();
				}
				return _instance;
			}
		}

		public string ClientVersion { get; set; }
		public string UserID { get; private set; }
		public bool HasStarted { get; private set; }

		/// <summary>
		/// The user id is made once and kept in PlayerPrefs, so later runs report the same user.
		/// The key and the URLs are not kept: no server is reached.
		/// </summary>
		public void StartSDK(string envKey, string collectURL, string engageURL)
		{
			UserID = PlayerPrefs.GetString(USER_ID_KEY, string.Empty);
			if (string.IsNullOrEmpty(UserID))
			{
				UserID = Guid.NewGuid().ToString();
				PlayerPrefs.SetString(USER_ID_KEY, UserID);
				PlayerPrefs.Save();
			}
			HasStarted = true;
		}

		public void RecordEvent(GameEvent gameEvent)
		{
			if (!HasStarted)
			{
				Debug.LogWarning("DeltaDNA: the SDK must be started before recording " + gameEvent.Name);
				return;
			}
			RecordedEvents.Add(gameEvent);
			Debug.Log("DeltaDNA: event " + gameEvent.Name);
		}

		/// <summary>
		/// The callback gets the response kept in engage.json for the decision point on the next frame.
		/// </summary>
		public void RequestEngagement(Engagement engagement, Action<Dictionary<string, object>> callback)
		{
			if (!HasStarted)
			{
				Debug.LogWarning("DeltaDNA: the SDK must be started before requesting " + engagement.DecisionPoint);
				return;
			}
			RequestedEngagements.Add(engagement);
			StartCoroutine(Answer(engagement, callback));
		}

		private IEnumerator Answer(Engagement engagement, Action<Dictionary<string, object>> callback)
		{
			yield return null;
			engagement.JSON = Campaign(engagement.DecisionPoint);
			Debug.Log("DeltaDNA: engagement " + engagement.DecisionPoint + " answered with " + engagement.JSON.Count + " keys");
			if (callback != null)
			{
				callback(engagement.JSON);
			}
		}

		// The response engage.json holds for the decision point; an empty one when there is none.
		private static Dictionary<string, object> Campaign(string decisionPoint)
		{
			string path = EngineHost.ServerFolder == null ? null : Path.Combine(EngineHost.ServerFolder, "engage.json");
			Dictionary<string, object> campaigns = path != null && File.Exists(path) ? MiniJSON.Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object> : null;
			if (campaigns == null && path != null && File.Exists(path))
			{
				Debug.LogWarning("DeltaDNA: " + path + " is not a JSON object of decision points");
			}
			object response;
			if (campaigns == null || !campaigns.TryGetValue(decisionPoint, out response) || !(response is Dictionary<string, object>))
			{
				return new Dictionary<string, object>();
			}
			return (Dictionary<string, object>)response;
		}
	}
}
