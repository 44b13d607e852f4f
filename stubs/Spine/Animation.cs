// Stand-in for the Spine runtime (Spine.Animation): a named animation with its duration and its keyed events.
using System;

namespace Spine
{
	public class Animation
	{
		internal readonly ExposedList<Event> events = new ExposedList<Event>();

		public string Name { get; private set; }
		public float Duration { get; set; }

		public Animation(string name, float duration)
		{
			if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
			Name = name;
			Duration = duration;
		}

		// Adds the events keyed between lastTime (exclusive) and time (inclusive), as Spine's event timeline does;
		// a looping animation wraps both times into its duration.
		internal void FireEvents(float lastTime, float time, bool loop, ExposedList<Event> firedEvents)
		{
			if (loop && Duration != 0) {
				time %= Duration;
				if (lastTime > 0) lastTime %= Duration;
			}
			if (lastTime > time) {
				Fire(lastTime, float.MaxValue, firedEvents);
				lastTime = -1;
			}
			Fire(lastTime, time, firedEvents);
		}

		void Fire(float lastTime, float time, ExposedList<Event> firedEvents)
		{
			for (int i = 0; i < events.Count; i++) {
				Event e = events.Items[i];
				if (e.Time > lastTime && e.Time <= time) firedEvents.Add(e);
			}
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
