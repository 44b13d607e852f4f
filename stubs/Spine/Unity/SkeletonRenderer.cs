// Stand-in for spine-unity (Spine.Unity.SkeletonRenderer): the component holding a Skeleton made from its
// SkeletonDataAsset; it draws nothing (skeleton art is blank here).
using UnityEngine;

namespace Spine.Unity
{
	[RequireComponent(typeof(MeshRenderer))]
	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string initialSkinName;
		[System.NonSerialized] public bool valid;
		[System.NonSerialized] public Skeleton skeleton;

		public Skeleton Skeleton { get { Initialize(false); return skeleton; } }

		public virtual void Awake()
		{
			Initialize(false);
		}

		// Builds the skeleton from the data (again when overwrite), with the initial skin. With no data asset set,
		// the skeleton art is a blank placeholder: blank data.
		public virtual void Initialize(bool overwrite)
		{
			if (valid && !overwrite) return;
			SkeletonData skeletonData;
			if (skeletonDataAsset != null) skeletonData = skeletonDataAsset.GetSkeletonData(false);
			else skeletonData = skeleton != null ? skeleton.Data : new SkeletonData();
			skeleton = new Skeleton(skeletonData);
			if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") skeleton.SetSkin(initialSkinName);
			valid = true;
		}

		// Rebuilds the skeleton from its data (the runtime's older name for Initialize(true)).
		public virtual void Reset()
		{
			Initialize(true);
		}
	}
}
