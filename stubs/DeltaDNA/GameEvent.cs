// Stand-in for the DeltaDNA SDK: GameEvent, an event name with the parameters added to it.
using System.Collections.Generic;

namespace DeltaDNA
{
	public class GameEvent
	{
		public string Name { get; private set; }
		public Dictionary<string, object> Parameters { get; private set; }

		public GameEvent(string name)
		{
			Name = name;
			Parameters = new Dictionary<string, object>();
		}

		public GameEvent AddParam(string key, object value)
		{
			Parameters[key] = value;
			return this;
		}
	}
}
