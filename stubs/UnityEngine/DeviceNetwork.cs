// Stand-in for UnityEngine (engine stand-in): WWW and WWWForm. There is no network here: every request is done at once with an error and no data.
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	public class WWW : CustomYieldInstruction
	{
		public WWW(string url)
		{
			this.url = url;
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
		}

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get { return "Cannot connect to " + url + ": no network"; } }
		public string text { get { return ""; } }

		// Nothing was downloaded, so the texture is blank.
		public Texture2D texture { get { return new Texture2D(); } }

		public override bool keepWaiting { get { return !isDone; } }
	}
}
