// Stand-in for Firebase Realtime Database (Firebase.Database): no network; the database is a JSON tree kept in
// database.json in the server folder (EngineHost.ServerFolder), e.g. {"users": {"<id>": {"level": 3}}}. A write
// replaces the value at its path and is kept there; a value that is not JSON, or a file that cannot be
// read or written, fails the write (a faulted task).
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Database
{
	public class FirebaseDatabase
	{
		private static FirebaseDatabase _defaultInstance;

		public static FirebaseDatabase DefaultInstance
		{
			get
			{
				if (_defaultInstance == null)
				{
					_defaultInstance = new FirebaseDatabase();
				}
				return _defaultInstance;
			}
		}

		public DatabaseReference RootReference
		{
			get { return new DatabaseReference(this, string.Empty); }
		}

		// Read from the file at each use, so that what a person or another run put there is what the game sees.
		internal void Write(string path, JToken value)
		{
			string file = Path.Combine(EngineHost.ServerFolder, "database.json");
			JObject root = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
			JObject parent = root;
			string[] keys = path.Split('/');
			for (int i = 0; i < keys.Length - 1; i++)
			{
				JObject child = parent[keys[i]] as JObject;
				if (child == null)
				{
					parent[keys[i]] = child = new JObject();
				}
				parent = child;
			}
			if (value.Type == JTokenType.Null)
			{
				parent.Remove(keys[keys.Length - 1]);
			}
			else
			{
				parent[keys[keys.Length - 1]] = value;
			}
			File.WriteAllText(file, root.ToString(Formatting.Indented));
		}
	}

	public class DatabaseReference
	{
		private readonly FirebaseDatabase _database;
		private readonly string _path;

		internal DatabaseReference(FirebaseDatabase database, string path)
		{
			_database = database;
			_path = path;
		}

		public string Key
		{
			get { return _path.Length == 0 ? null : _path.Substring(_path.LastIndexOf('/') + 1); }
		}

		public DatabaseReference Child(string pathString)
		{
			return new DatabaseReference(_database, _path.Length == 0 ? pathString : _path + "/" + pathString);
		}

		/// <summary>A child under a new unique key, as a list entry.</summary>
		public DatabaseReference Push()
		{
			return Child(System.Guid.NewGuid().ToString("N"));
		}

		public Task SetRawJsonValueAsync(string jsonValue)
		{
			try
			{
				_database.Write(_path, JToken.Parse(jsonValue));
				return Task.CompletedTask;
			}
			catch (System.Exception e) when (e is JsonException || e is IOException)
			{
				return Task.FromException(new System.Exception("Firebase Database: " + _path + " not written: " + e.Message));
			}
		}
	}
}
