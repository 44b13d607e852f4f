// Stand-in for Firebase Realtime Database (Firebase.Database): no network; the database is a JSON tree kept in
// database.json in the server folder (EngineHost.ServerFolder), e.g. {"users": {"<id>": {"level": 3}}}. A write
// replaces the value at its path and is kept there; a value that is not JSON, or a file that cannot be
// read or written, fails the write (a faulted task). A read answers a snapshot of what is kept at its path
// (an empty one where nothing is); a file that cannot be read fails the read.
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

		public DatabaseReference GetReference(string path)
		{
			return RootReference.Child(path);
		}

		// Read from the file at each use, so that what a person or another run put there is what the game sees.
		static JObject Root(string file)
		{
			return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
		}

		internal JToken Read(string path)
		{
			JToken value = Root(Path.Combine(EngineHost.ServerFolder, "database.json"));
			foreach (string key in path.Split('/', System.StringSplitOptions.RemoveEmptyEntries))
			{
				value = value is JObject ? value[key] : null;
			}
			return value;
		}

		internal void Write(string path, JToken value)
		{
			string file = Path.Combine(EngineHost.ServerFolder, "database.json");
			JObject root = Root(file);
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

		public Task<DataSnapshot> GetValueAsync()
		{
			try
			{
				return Task.FromResult(new DataSnapshot(Key, _database.Read(_path)));
			}
			catch (System.Exception e) when (e is JsonException || e is IOException)
			{
				return Task.FromException<DataSnapshot>(new System.Exception("Firebase Database: " + _path + " not read: " + e.Message));
			}
		}
	}

	/// <summary>What a read found at a path: its key, and its value as JSON or as plain values.</summary>
	public class DataSnapshot
	{
		private readonly JToken _value;

		internal DataSnapshot(string key, JToken value)
		{
			Key = key;
			_value = value;
		}

		public string Key { get; private set; }

		public bool Exists
		{
			get { return _value != null && _value.Type != JTokenType.Null; }
		}

		/// <summary>The children of an object, in key order, as the service orders them.</summary>
		public IEnumerable<DataSnapshot> Children
		{
			get
			{
				JObject obj = _value as JObject;
				if (obj == null)
				{
					yield break;
				}
				foreach (JProperty child in obj.Properties().OrderBy(p => p.Name, System.StringComparer.Ordinal))
				{
					yield return new DataSnapshot(child.Name, child.Value);
				}
			}
		}

		/// <summary>An object as a Dictionary&lt;string, object&gt;, a list as a List&lt;object&gt;, numbers as long or
		/// double, text as string; null when nothing is there.</summary>
		public object Value
		{
			get { return Exists ? Plain(_value) : null; }
		}

		public string GetRawJsonValue()
		{
			return Exists ? _value.ToString(Formatting.None) : null;
		}

		static object Plain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
				case JTokenType.Array:
					return token.Select(Plain).ToList();
				case JTokenType.Integer:
					return (long)token;
				case JTokenType.Float:
					return (double)token;
				case JTokenType.Boolean:
					return (bool)token;
				case JTokenType.Null:
					return null;
				default:
					return (string)token;
			}
		}
	}
}
