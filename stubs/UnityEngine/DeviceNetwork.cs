// Stand-in for UnityEngine (engine stand-in): WWW and WWWForm. There is no network here: a file:// address is read
// from this machine (its text; its texture is a blank placeholder named after the file); any other address, or a
// missing file, is done at once with an error and no data.
using System;
using System.Collections.Generic;
using System.IO;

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
		private readonly string path;

		public WWW(string url)
		{
			this.url = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.IsFile)
				error = "Cannot connect to " + url + ": no network";
			else if (!File.Exists(uri.LocalPath))
				error = "Cannot read " + url + ": no such file";
			else
				path = uri.LocalPath;
		}

		// A form is only ever posted to a server, which is not here.
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			error = "Cannot connect to " + url + ": no network";
		}

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get; private set; }
		public string text { get { return path != null ? File.ReadAllText(path) : ""; } }

		// Art is blank here: the texture only carries the file's name.
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D();
				if (path != null) tex.name = Path.GetFileNameWithoutExtension(path);
				return tex;
			}
		}

		public override bool keepWaiting { get { return !isDone; } }
	}
}
