// Stand-in for Firebase Realtime Database (Firebase.Database): there is no server, so every write is refused (a faulted task) and kept in RefusedWrites.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.Database
{
	public class FirebaseDatabase
	{
		private static FirebaseDatabase _defaultInstance;

		/// <summary>The writes that were refused, as path and JSON, in order.</summary>
		public readonly List<KeyValuePair<string, string>> RefusedWrites = new List<KeyValuePair<string, string>>();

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
			_database.RefusedWrites.Add(new KeyValuePair<string, string>(_path, jsonValue));
			return Task.FromException(new System.Exception("Firebase Database: no network connection"));
		}
	}
}
