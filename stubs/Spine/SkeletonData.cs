// Stand-in for the Spine runtime (Spine.SkeletonData, Skin, SlotData): the setup data of a skeleton.
using System;

namespace Spine
{
	public class SkeletonData
	{
		internal readonly ExposedList<SlotData> slots = new ExposedList<SlotData>();
		internal readonly ExposedList<Skin> skins = new ExposedList<Skin>();
		internal readonly ExposedList<EventData> events = new ExposedList<EventData>();
		internal readonly ExposedList<Animation> animations = new ExposedList<Animation>();

		// Skeleton art here is a blank placeholder, so an animation the data does not hold is a blank one (no keys,
		// duration 0), made on first ask and kept.
		public Animation FindAnimation(string animationName)
		{
			if (animationName == null) throw new ArgumentNullException("animationName", "animationName cannot be null.");
			for (int i = 0; i < animations.Count; i++)
				if (animations.Items[i].Name == animationName) return animations.Items[i];
			Animation blank = new Animation(animationName, 0);
			animations.Add(blank);
			return blank;
		}

		// As FindAnimation: a skin the blank data does not hold is a blank skin, made on first ask and kept.
		public Skin FindSkin(string skinName)
		{
			if (skinName == null) throw new ArgumentNullException("skinName", "skinName cannot be null.");
			for (int i = 0; i < skins.Count; i++)
				if (skins.Items[i].Name == skinName) return skins.Items[i];
			Skin blank = new Skin(skinName);
			skins.Add(blank);
			return blank;
		}

		public EventData FindEvent(string eventDataName)
		{
			if (eventDataName == null) throw new ArgumentNullException("eventDataName", "eventDataName cannot be null.");
			for (int i = 0; i < events.Count; i++)
				if (events.Items[i].Name == eventDataName) return events.Items[i];
			return null;
		}
	}

	public class Skin
	{
		public string Name { get; private set; }

		public Skin(string name)
		{
			if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class SlotData
	{
		public string Name { get; private set; }
		public float r = 1, g = 1, b = 1, a = 1;

		public SlotData(string name)
		{
			Name = name;
		}
	}
}
