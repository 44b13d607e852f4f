// Stand-in for the Spine runtime (Spine.AnimationState, AnimationStateData, TrackEntry): tracks of animation entries
// advanced by time, raising Start, Event, Complete and End.
using System;

namespace Spine
{
	public class AnimationStateData
	{
		public SkeletonData SkeletonData { get; private set; }

		public AnimationStateData(SkeletonData skeletonData)
		{
			if (skeletonData == null) throw new ArgumentNullException("skeletonData", "skeletonData cannot be null.");
			SkeletonData = skeletonData;
		}
	}

	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start;
		public event StartEndDelegate End;
		public event EventDelegate Event;
		public event CompleteDelegate Complete;

		readonly AnimationStateData data;
		readonly ExposedList<TrackEntry> tracks = new ExposedList<TrackEntry>();
		readonly ExposedList<Event> events = new ExposedList<Event>();

		public AnimationStateData Data { get { return data; } }
		public float TimeScale { get; set; }

		public AnimationState(AnimationStateData data)
		{
			if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
			this.data = data;
			TimeScale = 1;
		}

		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++) {
				TrackEntry current = tracks.Items[i];
				if (current == null) continue;
				current.time += delta;
				TrackEntry next = current.next;
				if (next != null) {
					// A queued entry starts once the current one has played for the queued entry's delay.
					next.time = current.lastTime - next.delay;
					if (next.time >= 0) SetCurrent(i, next);
				}
			}
		}

		public void Apply(Skeleton skeleton)
		{
			for (int i = 0; i < tracks.Count; i++) {
				TrackEntry current = tracks.Items[i];
				if (current == null) continue;
				// An entry plays once its time has moved: one set this frame (or paused) waits for the next step.
				if (current.time <= 0 && current.lastTime < 0) continue;

				float time = current.time, lastTime = current.lastTime, endTime = current.endTime;
				bool loop = current.loop;
				if (!loop && time > endTime) time = endTime;

				events.Clear();
				current.animation.FireEvents(lastTime, time, loop, events);
				for (int ii = 0; ii < events.Count; ii++)
					if (Event != null) Event(this, i, events.Items[ii]);
				if (tracks.Items[i] != current) continue;

				// Completed the animation or a loop of it. An animation of duration 0 (blank art) completes on its
				// first step; looping, it completes again on every step that moves its time.
				bool complete;
				if (endTime <= 0) complete = loop ? current.time > lastTime : lastTime < 0;
				else if (loop) complete = (int)(current.time / endTime) > (int)(Math.Max(lastTime, 0) / endTime);
				else complete = lastTime < endTime && time >= endTime;

				current.lastTime = current.time;
				if (!complete) continue;
				int count = ++current.completions;
				if (Complete != null) Complete(this, i, count);
				// A non-looping entry with nothing queued after it ends when it completes.
				if (!loop && tracks.Items[i] == current && current.next == null) ClearTrack(i);
			}
		}

		public void ClearTrack(int trackIndex)
		{
			if (trackIndex >= tracks.Count) return;
			TrackEntry current = tracks.Items[trackIndex];
			if (current == null) return;
			if (End != null) End(this, trackIndex);
			if (tracks.Items[trackIndex] == current) tracks.Items[trackIndex] = null;
		}

		TrackEntry ExpandToIndex(int index)
		{
			while (tracks.Count <= index) tracks.Add(null);
			return tracks.Items[index];
		}

		void SetCurrent(int index, TrackEntry entry)
		{
			TrackEntry current = ExpandToIndex(index);
			if (current != null && End != null) End(this, index);
			tracks.Items[index] = entry;
			if (Start != null) Start(this, index);
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Animation animation = data.SkeletonData.FindAnimation(animationName);
			if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
			return SetAnimation(trackIndex, animation, loop);
		}

		// Sets the current animation of the track, dropping any queued after it.
		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			if (animation == null) throw new ArgumentNullException("animation", "animation cannot be null.");
			TrackEntry current = ExpandToIndex(trackIndex);
			if (current != null) current.next = null;
			TrackEntry entry = new TrackEntry(animation, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			Animation animation = data.SkeletonData.FindAnimation(animationName);
			if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
			return AddAnimation(trackIndex, animation, loop, delay);
		}

		// Queues the animation after the last entry of the track. delay is seconds after the start of that entry;
		// 0 or less means after its duration (plus delay). On an empty track it starts at once.
		public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
		{
			if (animation == null) throw new ArgumentNullException("animation", "animation cannot be null.");
			TrackEntry entry = new TrackEntry(animation, loop);
			TrackEntry last = ExpandToIndex(trackIndex);
			if (last != null) {
				while (last.next != null) last = last.next;
				last.next = entry;
			}
			if (delay <= 0) delay = last != null ? delay + last.endTime : 0;
			entry.delay = delay;
			if (last == null) SetCurrent(trackIndex, entry);
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			if (trackIndex >= tracks.Count) return null;
			return tracks.Items[trackIndex];
		}
	}

	public class TrackEntry
	{
		internal TrackEntry next;
		internal readonly Animation animation;
		internal readonly bool loop;
		internal float delay, time, lastTime = -1, endTime;
		internal int completions;

		public Animation Animation { get { return animation; } }

		internal TrackEntry(Animation animation, bool loop)
		{
			this.animation = animation;
			this.loop = loop;
			endTime = animation.Duration;
		}

		public override string ToString()
		{
			return animation.Name;
		}
	}
}
