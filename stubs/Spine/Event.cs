// Stand-in for the Spine runtime (Spine.Event, Spine.EventData): events keyed in an animation and their defaults.
namespace Spine
{
	public class EventData
	{
		public string Name { get; private set; }
		public int Int { get; set; }
		public float Float { get; set; }
		public string String { get; set; }

		public EventData(string name)
		{
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class Event
	{
		public EventData Data { get; private set; }
		public float Time { get; private set; }
		public int Int { get; set; }
		public float Float { get; set; }
		public string String { get; set; }

		public Event(float time, EventData data)
		{
			Time = time;
			Data = data;
		}

		public override string ToString()
		{
			return Data.Name;
		}
	}
}
