// Stand-in for the Spine runtime (Spine.ExposedList): a list whose backing array is exposed as Items.
namespace Spine
{
	public class ExposedList<T>
	{
		public T[] Items;
		public int Count;

		public ExposedList() : this(4)
		{
		}

		public ExposedList(int capacity)
		{
			Items = new T[capacity];
		}

		public void Add(T item)
		{
			if (Count == Items.Length) System.Array.Resize(ref Items, Items.Length == 0 ? 4 : Items.Length * 2);
			Items[Count++] = item;
		}

		public void Clear()
		{
			System.Array.Clear(Items, 0, Count);
			Count = 0;
		}
	}
}
