// Stand-in for the Spine runtime (Spine.Skeleton, Spine.Slot): a skeleton instance of its data (slots, skin, color).
using System;

namespace Spine
{
	public class Skeleton
	{
		internal readonly SkeletonData data;
		internal readonly ExposedList<Slot> slots = new ExposedList<Slot>();
		internal Skin skin;
		// Public here: the game's own copy of the runtime shared its assembly and set these internal fields.
		public float r = 1, g = 1, b = 1, a = 1;

		public SkeletonData Data { get { return data; } }

		public Skeleton(SkeletonData data)
		{
			if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
			this.data = data;
			for (int i = 0; i < data.slots.Count; i++) slots.Add(new Slot(data.slots.Items[i]));
		}

		// The data has no bones here, so the setup pose is the slots' setup colors.
		public void SetToSetupPose()
		{
			SetSlotsToSetupPose();
		}

		public void SetSlotsToSetupPose()
		{
			for (int i = 0; i < slots.Count; i++) slots.Items[i].SetToSetupPose();
		}

		public void SetSkin(string skinName)
		{
			Skin foundSkin = data.FindSkin(skinName);
			if (foundSkin == null) throw new ArgumentException("Skin not found: " + skinName, "skinName");
			SetSkin(foundSkin);
		}

		public void SetSkin(Skin newSkin)
		{
			skin = newSkin;
		}
	}

	public class Slot
	{
		internal readonly SlotData data;
		public float r, g, b, a;

		public Slot(SlotData data)
		{
			if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
			this.data = data;
			SetToSetupPose();
		}

		public void SetToSetupPose()
		{
			r = data.r;
			g = data.g;
			b = data.b;
			a = data.a;
		}
	}
}
