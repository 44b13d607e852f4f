// Stand-in for UnityEngine (engine stand-in): Material and AudioClip as blank art.
namespace UnityEngine
{
	public class Material : Object
	{
		public Material()
		{
		}

		public Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			mainTexture = source.mainTexture;
		}

		public Texture mainTexture { get; set; }
	}

	// Blank sound: it has a name and no length, and plays nothing.
	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}
}
